/*
 * Nine int bone identifiers, from Root = 0 to MainWeaponBowString = 8.
 */
namespace Briletro
{
	public enum SkillBoneId : int
	{
		Root,
		MainWeapon,
		SubWeapon,
		Hips,
		Glabella,
		CoordinateHitPos,
		MainWeaponEffect,
		SubWeaponEffect,
		MainWeaponBowString
	}
}
