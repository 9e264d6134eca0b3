/*
 * One reward row of a lottery lineup, with rank and digit-match types and reward amounts, filled
 * field by field by MasterLotteryShopItemData.
 */
namespace Briletro
{
	public class LotteryShopItemData
	{
		public int uniqueId;
		public AlstLotteryRankType rankType;
		public AlstLotteryMatchDigitType matchDigitType;
		public int rewardGem;
		public int rewardKariGold;
		public int rewardZell;
		public int rewardItemId;
		public int buildUp;
		public int itemNum;
	}
}
