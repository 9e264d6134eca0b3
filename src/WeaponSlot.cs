// Stands in for the missing WeaponSlot: the weapon index of a model's main and sub weapon (ModelObject.GetWeaponBone(0)/(1), CharacterLoader.CreateWeapon).
namespace Briletro
{
	public static class WeaponSlot
	{
		public const int MAIN = 0;
		public const int SUB = 1;
	}
}
