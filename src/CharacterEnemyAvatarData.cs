/*
 * Builds avatar data for an enemy from its EnemyData and resolves main and sub weapon info from
 * master data once, at construction. The coordinateData field stays null until it is assigned from
 * outside, and GetGender, IsHuman and GetHumanAvatar all read through it.
 */
using UnityEngine;

namespace Briletro
{
    public class CharacterEnemyAvatarData : ICharacterAvatarData
    {
        public int id = 0;
        public int[] individuals = null;
        public EnemyData data = null;
        public CoordinateData coordinateData = null;

        private AvatarWeaponInfo _mainWeapon = null;
        private AvatarWeaponInfo _subWeapon = null;

        public CharacterEnemyAvatarData(EnemyData enemyData, int[] individuals, MasterDatas masterDatas)
        {
            // data must be set before the weapon lookups below, because CreateWeaponInfo reads
            // data.weaponIds at indices 0 and 1.
            data = enemyData;
            // The id is copied here once, so it does not follow later changes to data.id.
            id = enemyData.id;
            this.individuals = individuals;

            _mainWeapon = CreateWeaponInfo(0, masterDatas);
            _subWeapon = CreateWeaponInfo(1, masterDatas);
        }

        public override CharacterAvatarType GetAvatarType()
        {
            return CharacterAvatarType.Enemy;
        }

        public override AvatarWeaponInfo GetMainWeapon()
        {
            return _mainWeapon;
        }

        public override AvatarWeaponInfo GetSubWeapon()
        {
            return _subWeapon;
        }

        public override GenderType GetGender()
        {
            return coordinateData.humanAvatar.gender;
        }

        public override int GetId()
        {
            return id;
        }

        public override bool IsHuman()
        {
            return coordinateData.IsHuman();
        }

        public override CoordinateData GetCoordinate()
        {
            return coordinateData;
        }

        public override HumanAvatarData GetHumanAvatar()
        {
            return coordinateData.humanAvatar;
        }

        /// <summary>
        /// Starts from a cleared info and takes the id from the enemy's weapon list. It then copies
        /// palette colors for the weapon's sub color ids, up to the shorter of the two arrays. With
        /// three ids and two subColors slots, only two are filled. An unknown weapon id or palette
        /// id leaves the cleared values in place.
        /// </summary>
        private AvatarWeaponInfo CreateWeaponInfo(int weaponIndex, MasterDatas masterDatas)
        {
            var info = new AvatarWeaponInfo();
            info.ClearCustomize();
            info.id = data.weaponIds[weaponIndex];

            var weaponData = masterDatas.masterAvatarWeaponData.GetById(info.id);
            if (weaponData != null)
            {
                var colorIds = weaponData.subColorIds;
                if (colorIds != null)
                {
                    var len = Mathf.Min(colorIds.Length, info.subColors.Length);
                    for (var i = 0; i < len; i++)
                    {
                        var colorData = masterDatas.masterColorPaletteData.GetById(colorIds[i]);
                        if (colorData != null)
                        {
                            info.subColors[i] = colorData.color;
                        }
                    }
                }
            }

            return info;
        }
    }
}
