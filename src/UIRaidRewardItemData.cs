/*
 * Plain holder for one reward row's item, icon type, counts and reward kinds, with the icon type
 * starting at None.
 */
using UnityEngine;

namespace Briletro
{
	public class UIRaidRewardItemData
	{
		public enum RewardItemType
		{
			None,
			Item,
			Gold,
			Gem,
			KariGold,
		}

		public ItemData itemData;
		public ItemIconType itemIconType = ItemIconType.None;
		public int stack;
		public int overLimit;
		public int buildup;

		public RewardItemType rewardItemType;
		public RaidRewardParameter.RaidRewardType rewardType;
	}
}
