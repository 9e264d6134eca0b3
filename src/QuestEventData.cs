/*
 * Holds one quest event's settings and two tests over its day-of-week bit flags.
 */
using UnityEngine;

namespace Briletro
{
	public class QuestEventData : IdData
	{
		public QuestEventCategory questEventCategory;
		public QuestEventRank questEventRank;
		public QuestEventType questEventType;
		public string name;
		public string explanation;
		public int mapId;
		public Vector3 position;
		public float rotationY;
		public int targetEnemyId;
		public int targetCount;
		public int rewardId;
		public int comfortableCourseRewardId;
		public int limitTime;
		public int intervalMstId;
		public QuestEventDayOfWeekFlag dayOfWeekFlags;

		/// <summary>
		/// Bit n of dayOfWeekFlags stands for day index n: dayOfWeek 0 tests value 1 and dayOfWeek
		/// 3 tests value 8.
		/// </summary>
		public bool IsDayOfWeekFlag(int dayOfWeek) => (((int)this.dayOfWeekFlags) & (1 << dayOfWeek)) != 0;
		public bool HasAnyWeekFlags() => this.dayOfWeekFlags != QuestEventDayOfWeekFlag.None;	
	}
}
