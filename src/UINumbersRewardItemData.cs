// One row of the numbers shop's reward list: a digit-match header (None) or a reward of one kind and amount.
namespace Briletro
{
	public class UINumbersRewardItemData
	{
		public enum RewardItemType
		{
			None,
			Item,
			Gold,
			Gem,
			KariGold,
			CasinoMedal,
		}

		public RewardItemType rewardItemType;
		public NumbersMatchDigitType digitType;
		public ItemIconType itemIconType;
		public ItemData itemData;
		public int stack;
		public int overLimit;

		/// <summary>The item's build-up shown as "+n" (the master's buildUp kept in overLimit).</summary>
		public int buildup
		{
			get { return overLimit; }
		}
	}
}
