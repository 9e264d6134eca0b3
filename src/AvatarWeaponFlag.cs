/*
 * Bit flags for avatar weapons; HasMotion is bit 0, value 1.
 */
namespace Briletro
{
    public enum AvatarWeaponFlag
    {
        None = 0,
        HasMotion = 1 << 0,
    }
}
