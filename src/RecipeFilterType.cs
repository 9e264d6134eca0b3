/*
 * Recipe list filters with one flat int range: None is -1 and All is 0. Items, equipment,
 * elements, weapons, armor, alchemy materials and housing come after them, and Max (53) is the
 * count.
 */
namespace Briletro
{
	public enum RecipeFilterType : int
	{
		None = -1,
		All = 0,
		UseItem = 1,
		Weapon = 2,
		Armor = 3,
		Alchemy = 4,
		/// <summary>
		/// The element filters run from 5 to 9 and follow the QuestEventType element order, with an
		/// offset of 5.
		/// </summary>
		NoneElemental = 5,
		FireElemental = 6,
		WaterElemental = 7,
		EarthElemental = 8,
		WindElemental = 9,
		/// <summary>
		/// The weapon kinds take 10 to 22, the armor and accessory kinds 23 to 34, and the alchemy
		/// material kinds 35 to 45.
		/// </summary>
		Sword = 10,
		TwoHandSword = 11,
		Dagger = 12,
		Axe = 13,
		TwoHandAxe = 14,
		Mallet = 15,
		TwoHandMallet = 16,
		Spear = 17,
		TwoHandSpear = 18,
		Rod = 19,
		Bow = 20,
		BareHands = 21,
		Blade = 22,
		Top = 23,
		Bottom = 24,
		HalfHelm = 25,
		FullFace = 26,
		Helm = 27,
		Body = 28,
		Set = 29,
		FullSet = 30,
		Suits = 31,
		Shield = 32,
		HeadAccessory = 33,
		Accessory = 34,
		AlchemyBone = 35,
		AlchemyScale = 36,
		AlchemyFluid = 37,
		AlchemyCloth = 38,
		AlchemySkin = 39,
		AlchemyWood = 40,
		AlchemyPlant = 41,
		AlchemyStone = 42,
		AlchemyGem = 43,
		AlchemyAlchemy = 44,
		AlchemyOther = 45,
		BuildupMaterial = 46,
		HaveAllMaterial = 47,
		Housing = 48,
		BuildingMaterial = 49,
		Furniture = 50,
		/// <summary>
		/// The equipment slot filters are the last real entries at 51 and 52, so Max stays one
		/// above them.
		/// </summary>
		EquipSlotCore = 51,
		EquipSlotExpandTool = 52,
		Max = 53,
	}
}
