// Behaviour bits of an item record (read from the item master as a short).
namespace Briletro
{
	[System.Flags]
	public enum ItemFlag
	{
		None = 0,
		UseEnabled = 1 << 0,
		DropEnabled = 1 << 1,
		TradeEnabled = 1 << 2,
		StackEnabled = 1 << 3,
		BattleUseEnabled = 1 << 4,
		Unlimited = 1 << 5,
		BazarEnabled = 1 << 6,
		AvatarEnabled = 1 << 7,
		Valuables = 1 << 8,
		SubEquipEnabled = 1 << 9,
		WarehouseEnabled = 1 << 10,
		DresserEnabled = 1 << 11
	}
}
