/*
 * Plain data row for one lottery reward, with no behaviour; itemIconType starts as None and the
 * other fields keep type defaults until assigned.
 */
namespace Briletro
{

public class UILotteryShopRewardItemData
{
	public enum RewardItemType
	{
		None,
		Item,
		Gold,
		Gem,
		KariGold,
	}

	public ItemData                 itemData;
	public ItemIconType             itemIconType = ItemIconType.None;
	public int                      stack;
	public int                      overLimit;
	public int						buildup;
	public RewardItemType           rewardItemType; // Itemを含めた種別
	public AlstLotteryRankType      rewardType;		// Itemを含まない種別
	public AlstLotteryMatchDigitType digitType;
}

}
