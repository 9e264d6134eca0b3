/*
 * Groups the reward rows under one lineup id; the loader reads the row count with ReadByte.
 */
namespace Briletro
{
	public class LotteryShopItemLineupData : IdData
	{
		public LotteryShopItemData[] items;
	}
}
