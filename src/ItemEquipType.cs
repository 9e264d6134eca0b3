// Which equipment set an item list shows: the character's equipment, own equipment, sub equipment or avatar.
namespace Briletro
{
	public enum ItemEquipType
	{
		Equip,
		MyEquip,
		SubEquip,
		Avatar
	}
}
