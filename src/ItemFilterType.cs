/*
 * Lists the filter choices in groups, and the weapon, armor and alchemy groups each start with a
 * catch-all value followed by its kinds. Values count from 0 in order, so inserting one shifts
 * every later value.
 */
namespace Briletro
{
	/// <summary>
	/// アイテム一覧のフィルタ種類（SortFilterTypeData.type に入る値）。
	/// </summary>
	public enum ItemFilterType
	{
		None,
		All,
		// 属性
		NoneElemental,
		FireElemental,
		WaterElemental,
		EarthElemental,
		WindElemental,
		// 武器
		Weapon,
		Sword,
		TwoHandSword,
		Dagger,
		Axe,
		TwoHandAxe,
		Mallet,
		TwoHandMallet,
		Spear,
		TwoHandSpear,
		Rod,
		Bow,
		BareHands,
		Blade,
		// 防具
		Armor,
		Top,
		Bottom,
		HalfHelm,
		FullFace,
		Helm,
		Body,
		Set,
		FullSet,
		Suits,
		Shield,
		HeadAccessory,
		Accessory,
		// 錬金素材
		Alchemy,
		AlchemyBone,
		AlchemyScale,
		AlchemyFluid,
		AlchemyCloth,
		AlchemySkin,
		AlchemyWood,
		AlchemyPlant,
		AlchemyStone,
		AlchemyGem,
		AlchemyAlchemy,
		AlchemyOther,
		// その他
		UseItem,
		BuildupMaterial,
		Housing,
		BuildingMaterial,
		Furniture,
		EquipSlotCore,
		EquipSlotExpandTool,
	}
}
