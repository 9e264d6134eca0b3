/*
 * Moderation levels numbered 0 to 3, from IgnoreVoice up to KickOut.
 */
namespace Briletro
{
    public enum BanLevel
    {
        IgnoreVoice,
        IgnoreAvatar,
        BanSpeak,
        KickOut,
    }
}
