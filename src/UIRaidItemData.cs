/*
 * Copies the fields that a raid list row shows out of one ranking record.
 */
using UnityEngine;

namespace Briletro
{
	public class UIRaidItemData
	{
		public enum KillStatus
		{
			Failed,
			Success,
		}

		public long raidId;
		public long killTimeTick;
		public int joinCount;
		public KillStatus destroyed;
		public RaidRewardParameter[] rewardStatus;
		public EnemyData enemyData;

		public UIRaidItemData(RaidRankingParameter raidRanking)
		{
			raidId = raidRanking.RaidId;
			killTimeTick = raidRanking.CreatedAt.ticksOfUniversalTime;
			joinCount = raidRanking.JoinCount;
			// The cast follows enum order: 0 becomes Failed and 1 becomes Success.
			destroyed = (KillStatus)raidRanking.IsDestroy;
			rewardStatus = raidRanking.RewardStatus;
		}
	}
}
