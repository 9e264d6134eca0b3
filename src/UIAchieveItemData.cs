/*
 * Plain data for one row of the achievement list: progress, display flags, remaining time and a
 * reward summary. The full constructor copies the reward fields and item list out of the master
 * AchieveData into new objects, so each row owns its own reward array.
 */
namespace Briletro
{
	public class RewardItemData
	{
		public int id;

		public int count;
	}

	public class AchieveRewardData
	{
		public int zell;

		public int gem;

		public int kariGold;

		public int titleID;

		public RewardItemData[] itemDataAry;
	}

	public class UIAchieveItemData
	{
		public int nowCount;

		/// <summary>
		/// Whether the row shows a receive button. The list's receive-all button checks this on the
		/// first active entry.
		/// </summary>
		public bool isDispRecieveButton;

		public AchieveRewardData rewardData;

		public bool isComplete;

		public AchieveData achieveData;

		public int limitDay;

		public int limitHour;

		public int limitMinute;

		public UIAchieveItemData()
		{
		}

		public UIAchieveItemData(AchieveData _data, int _nowCount, bool _isRecieveReward, bool _isComp)
		{
			this.nowCount = _nowCount;
			this.isDispRecieveButton = _isRecieveReward;
			this.achieveData = _data;
			AchieveRewardData achieveRewardData = new AchieveRewardData();
			achieveRewardData.zell = _data.rewardZell;
			achieveRewardData.gem = _data.rewardGem;
			achieveRewardData.kariGold = _data.rewardKariGold;
			achieveRewardData.titleID = _data.rewardTitleID;
			// Expects rewardItemDataAry to be non-null; an empty array gives an empty copy.
			achieveRewardData.itemDataAry = new RewardItemData[_data.rewardItemDataAry.Length];
			for (int i = 0; i < _data.rewardItemDataAry.Length; i++)
			{
				AchieveData.RewardItemData rewardItemData = _data.rewardItemDataAry[i];
				RewardItemData rewardItemData2 = new RewardItemData();
				rewardItemData2.id = rewardItemData.Id;
				rewardItemData2.count = rewardItemData.Count;
				achieveRewardData.itemDataAry[i] = rewardItemData2;
			}
			this.rewardData = achieveRewardData;
			this.isComplete = _isComp;
		}
	}
}
