/*
 * Holds one group-finder list entry: its master-data records plus derived level, start time and
 * condition flags.
 */
namespace Briletro
{
	public class UIGroupFinderListItemData
	{
		public int						dataIndex;
		public GroupFinderData			contentData;
		public GroupFinderConditionData	conditionData;
		public GroupFinderIntervalData	intervalData;
		public GroupBattleIntervalData	groupBattleIntervalData;
		public int						needLevel;
		public long						startTimeTicks;
		public string					showConditionQuestTitle;
		/// <summary>
		/// Defaults to -1 rather than 0.
		/// </summary>
		public int						showConditionQuestSequence = -1;
		public bool						showConditionUnmatched;
		public bool						entryConditionUnmatched;
		public bool						outOfInterval;
		public bool						selected;
	}
}
