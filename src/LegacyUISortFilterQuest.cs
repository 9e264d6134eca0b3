/*
 * Builds one of three lists on the shared popup: the quest sort, the quest filter or the quest
 * event filter. Labels come from the quest menu messages and titles from the field messages.
 * _createdText records which list is built, so repeating a Create call keeps the entries and
 * switching to another list rebuilds them.
 */
namespace Briletro
{
	/// <summary>
	/// Sort and filter popup for quests and quest events; the labels follow the quest menu's message numbers.
	/// </summary>
	public class LegacyUISortFilterQuest : LegacyUISortFilterBase
	{
		/// <summary>
		/// 0 means nothing is built yet, and 1, 2 and 3 stand for the sort, quest filter and event
		/// filter lists.
		/// </summary>
		private int _createdText;

		public LegacyUISortFilterQuest(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

		/// <summary>
		/// These group values are passed only for event filters; the plain quest filter adds its
		/// entries without a group.
		/// </summary>
		private enum FilterGroup
		{
			Kind,
			Grade,
		}

		public void CreateQuestSortText()
		{
			if (_createdText == 1) return;
			_createdText = 1;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			Message msg = _message.questMenuMessage;
			_popup.AddSortFilter((int)QuestSortType.IdAsc, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_SORT_DEFAULT_ASC));
			_popup.AddSortFilter((int)QuestSortType.IdDesc, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_SORT_DEFAULT_DESC));
		}

		public void CreateQuestFilterText()
		{
			if (_createdText == 2) return;
			_createdText = 2;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(603));
			_popup.AddAllSelectAndAllDeselect();
			Message msg = _message.questMenuMessage;
			// As with the event kinds and grades, only the first entry gets the true flag.
			_popup.AddSortFilter((int)QuestFilterType.Main, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_FILTER_MAIN), true);
			_popup.AddSortFilter((int)QuestFilterType.Sub, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_FILTER_SUB));
			_popup.AddSortFilter((int)QuestFilterType.Job, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_FILTER_JOB));
			_popup.AddSortFilter((int)QuestFilterType.Key, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_FILTER_KEY));
		}

		/// <summary>
		/// Event kinds and grades are two groups; the grade labels go in rank order.
		/// </summary>
		public void CreateQuestEventFilterText()
		{
			if (_createdText == 3) return;
			_createdText = 3;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(603));
			_popup.AddAllSelectAndAllDeselect();
			Message msg = _message.questMenuMessage;
			_popup.AddSortFilter((int)QuestEventFilterType.WeeklyDungeon, (int)FilterGroup.Kind, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_WEEKLY_DUNGEON_FILTER_TEXT), true);
			_popup.AddSortFilter((int)QuestEventFilterType.SupriseDungeon, (int)FilterGroup.Kind, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_SUPRISE_DUNGEON_FILTER_TEXT));
			_popup.AddSortFilter((int)QuestEventFilterType.EventQuest, (int)FilterGroup.Kind, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_EVENT_QUEST_FILTER_TEXT));
			// Runs from Beginner to UltraSuper inclusive by enum value, and entry i uses filter
			// value Beginner + i and message BEGINNER_GRADE_FILTER_TEXT + i, so both must be
			// contiguous and in the same order; for example, i = 2 pairs Beginner + 2 with that
			// message number + 2.
			for (int i = 0; i <= QuestEventFilterType.UltraSuper - QuestEventFilterType.Beginner; ++i)
			{
				_popup.AddSortFilter((int)QuestEventFilterType.Beginner + i, (int)FilterGroup.Grade, msg.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_BEGINNER_GRADE_FILTER_TEXT + i), i == 0);
			}
		}
	}
}
