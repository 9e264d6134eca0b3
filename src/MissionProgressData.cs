// Stands in for the missing mission progress record: one daily or weekly mission, its count and whether its reward was taken
namespace Briletro
{
	public class MissionProgressData
	{
		public MissionAchievementData missionData;
		public QuestRewardData questRewardData;
		public int count;
		public int targetCount;
		public bool received;

		public bool IsComplete()
		{
			return count >= targetCount;
		}
	}
}
