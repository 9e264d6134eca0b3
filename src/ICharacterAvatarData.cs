/*
 * Sets the base for avatar data: each subclass must report its type and whether it is human, and
 * every other getter returns 0, Unknown or null unless overridden.
 */
namespace Briletro
{
	/// <summary>
	/// キャラクターの見た目データ (人型、NPC、敵、ギミック、コーディネート) の共通の型
	/// </summary>
	public abstract class ICharacterAvatarData
	{
		public abstract CharacterAvatarType GetAvatarType();

		public abstract bool IsHuman();

		public virtual int GetId()
		{
			return 0;
		}

		// 武器を持たない見た目は null
		public virtual AvatarWeaponInfo GetMainWeapon()
		{
			return null;
		}

		public virtual AvatarWeaponInfo GetSubWeapon()
		{
			return null;
		}

		public virtual GenderType GetGender()
		{
			return GenderType.Unknown;
		}

		public virtual CoordinateData GetCoordinate()
		{
			return null;
		}

		public virtual HumanAvatarData GetHumanAvatar()
		{
			return null;
		}
	}
}
