/*
 * Fixed IDs named for bare hands (35) and dual weapons (597).
 */
namespace Briletro
{
    public static class AvatarConstant
    {
        public const int BareHandsId = 35;
        public const int DualWeaponId = 597;
    }
}
