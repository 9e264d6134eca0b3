/*
 * Byte-sized auto-invite setting: off 0, on 1, reference mode 2.
 */
namespace Briletro
{
    public enum AutoBondModeChangeType : byte
    {
        AutoInviteOff = 0,
        AutoInviteOn = 1,
        ReferenceMode = 2,
    }
}
