using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Weapon Set Row Data.
/// </summary>
public class AvatarWeaponSetData : IdData
{
	/// <summary>
	/// Set Weapon.
	/// </summary>
	public int setWeaponId;
}
}
