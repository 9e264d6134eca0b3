/*
 * Declares the fishing reward record, which holds a reward item id and an item count.
 */
namespace Briletro
{
	public class FishingRewardData : IdData
	{
		public int rewardItemId;
		public int rewardItemNum;
	}
}
