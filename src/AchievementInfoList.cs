// Stands in for the missing list of achievements the server announced (AchievementInfoEvent) whose reward is not taken yet
using System.Collections.Generic;

namespace Briletro
{
	public class AchievementInfoList
	{
		// 達成済みで報酬未受け取りの実績ID
		public List<int> achievementIds = new List<int>();

		// 報酬を受け取った実績を外す
		public void Remove(int achievementId)
		{
			achievementIds.RemoveAll(id => id == achievementId);
		}
	}
}
