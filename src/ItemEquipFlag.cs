// Equip slot bits of an item; ItemData tests whole values too (160 main weapon, 144 sub weapon,
// 176 two-handed, 112 gauntlet), whose upper bits have no name.
namespace Briletro
{
	[System.Flags]
	public enum ItemEquipFlag
	{
		None = 0,
		Head = 1 << 0,
		Top = 1 << 1,
		Bottom = 1 << 2,
		LeftArm = 1 << 4,
		RightArm = 1 << 5
	}
}
