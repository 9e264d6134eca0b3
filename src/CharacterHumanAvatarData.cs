/*
 * Wraps a HumanAvatarData so a human character can pass through the shared avatar-data interface.
 * Weapons and gender are read from the wrapped object on every call, so changes to it show up
 * without rebuilding this wrapper.
 */
namespace Briletro
{
    public class CharacterHumanAvatarData : ICharacterAvatarData
    {
        public HumanAvatarData humanAvatar = null;

        public CharacterHumanAvatarData(HumanAvatarData humanAvatar)
        {
            this.humanAvatar = humanAvatar;
        }

        public override CharacterAvatarType GetAvatarType()
        {
            return CharacterAvatarType.Human;
        }

        public override AvatarWeaponInfo GetMainWeapon()
        {
            return humanAvatar.mainWeapon;
        }

        public override AvatarWeaponInfo GetSubWeapon()
        {
            return humanAvatar.subWeapon;
        }

        public override GenderType GetGender()
        {
            return humanAvatar.gender;
        }

        public override bool IsHuman()
        {
            return true;
        }

        public override HumanAvatarData GetHumanAvatar()
        {
            return humanAvatar;
        }
    }
}
