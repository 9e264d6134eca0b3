/*
 * Message IDs for the quest menu, grouped by range. The root and side menu take 1 to 6, and the
 * quest list takes 1xxx. Achievements take 2xxx, their reward dialogs 3xxx, missions 4xxx and
 * event quests 5xxx. Within a range, the hundreds digit mostly separates sub-groups such as
 * buttons, time limits and filters. Some IDs sit outside their expected group, so look up an entry
 * by its name and not by its position in the file.
 */
namespace Briletro
{
	public static class QuestMenuMsgNo
	{
		public const int QUEST_MENU_MSG_ROOT_TITLE = 1;
		
		/// <summary>
		/// The five side menu tabs take 2 to 6, straight after the root title.
		/// </summary>
		public const int QUEST_MENU_MSG_SIDE_MENU_QUEST = 2;
		public const int QUEST_MENU_MSG_SIDE_MENU_EVENT_QUEST = 3;
		public const int QUEST_MENU_MSG_SIDE_MENU_MISSION = 4;
		public const int QUEST_MENU_MSG_SIDE_MENU_ACHIEVE = 5;
		public const int QUEST_MENU_MSG_SIDE_MENU_GROUP_FINDER = 6;


		/// <summary>
		/// Empty-list texts for main, sub and event quests take 1001 to 1003.
		/// </summary>
		public const int QUEST_MENU_MSG_EMPTY_MAIN_QUEST = 1001;
		public const int QUEST_MENU_MSG_EMPTY_SUB_QUEST = 1002;
		public const int QUEST_MENU_MSG_EMPTY_EVENT_QUEST = 1003;

		
		/// <summary>
		/// The order and cancel list buttons take 1101 and 1102, and the time limit texts take
		/// 120x.
		/// </summary>
		public const int QUEST_MENU_MSG_QUEST_LIST_BUTTON_ORDER = 1101;
		public const int QUEST_MENU_MSG_QUEST_LIST_BUTTON_CANCEL = 1102;
		
		public const int QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME = 1201;
		public const int QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME_DAY = 1202;
		
		/// <summary>
		/// The quest window texts take 1301 to 1306, and the list sequence and autorun entries
		/// share that group.
		/// </summary>
		public const int QUEST_MENU_MSG_QUEST_WINDOW_MOVE = 1301;
		public const int QUEST_MENU_MSG_QUEST_WINDOW_CANCEL = 1302;
		public const int QUEST_MENU_MSG_QUEST_WINDOW_NON_ACTIVE = 1303;
		public const int QUEST_MENU_MSG_QUEST_WINDOW_ZELL = 1304;
		public const int QUEST_MENU_MSG_QUEST_LIST_SEQUENCE = 1305;
		public const int QUEST_MENU_MSG_QUEST_AUTORUN = 1306;
		
		/// <summary>
		/// Sort labels take 140x and filter labels take 145x; the four filters follow the
		/// QuestFilterType order of Main, Sub, Job and Key.
		/// </summary>
		public const int QUEST_MENU_MSG_QUEST_SORT_DEFAULT_ASC = 1401;
		public const int QUEST_MENU_MSG_QUEST_SORT_DEFAULT_DESC = 1402;

		public const int QUEST_MENU_MSG_QUEST_FILTER_MAIN = 1451;
		public const int QUEST_MENU_MSG_QUEST_FILTER_SUB  = 1452;
		public const int QUEST_MENU_MSG_QUEST_FILTER_JOB  = 1453;
		public const int QUEST_MENU_MSG_QUEST_FILTER_KEY = 1454;
		/// <summary>
		/// Achievement list texts: the title at 2001, then empty texts, then tab and receive
		/// buttons at 2101 to 2106.
		/// </summary>
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_TITLE = 2001;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_EMPTY_ACTIVE = 2101;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_EMPTY_COMPLETE = 2102;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_ACTIVE = 2103;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_COMPLETE = 2104;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_RECEIVE_ALL = 2105;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_RECEIVED = 2106;
		/// <summary>
		/// The per-row achievement buttons take 220x, and the reward kind labels take 2301 to 2304.
		/// </summary>
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_GET = 2201;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_REVIEW = 2202;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_ZELL = 2301;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_GEM = 2302;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_ITEM = 2303;
		public const int QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_KARI_GOLD = 2304;
		/// <summary>
		/// The reward receive dialog texts run from 3001 to 3007. The invalid period failure (3007)
		/// comes after the store review pair (3005 and 3006), not next to the other failures.
		/// </summary>
		public const int QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_SUCCESS = 3001;
		public const int QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_FAIL = 3002;
		public const int QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_FAIL_BAG_FULL = 3003;
		public const int QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_TITLE = 3004;
		public const int QUEST_MENU_MSG_ACHIEVE_STORE_REVIEW_CONFIRMATION = 3005;
		public const int QUEST_MENU_MSG_ACHIEVE_STORE_REVIEW_TITLE = 3006;
		public const int QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_FAIL_INVALID_PERIOD = 3007;
		/// <summary>
		/// The daily and weekly quest messages use 5026 and 5027 from the event range, even though
		/// they are declared here among the achievement entries.
		/// </summary>
		public const int QUEST_MENU_MSG_ACHIEVE_DAILY_QUEST_MESSAGE = 5026;
		public const int QUEST_MENU_MSG_ACHIEVE_WEEKLY_QUEST_MESSAGE = 5027;
		
		/// <summary>
		/// The log message script takes 5028, also from the event range, and the mission list group
		/// then starts at 4001.
		/// </summary>
		public const int QUEST_MENU_MSG_ACHIEVE_LOG_MESSAGE_SCRIPT = 5028;
		public const int QUEST_MENU_MSG_MISSION_LIST_TITLE = 4001;
		public const int QUEST_MENU_MSG_MISSION_LIST_BUTTON_DAILY = 4002;
		public const int QUEST_MENU_MSG_MISSION_LIST_BUTTON_WEEKLY = 4003;
		public const int QUEST_MENU_MSG_MISSION_LIST_BUTTON_RECEIVE_ALL = 4004;
		public const int QUEST_MENU_MSG_MISSION_LIST_BUTTON_RECEIVED = 4005;
		/// <summary>
		/// The event quest texts start at 5001, and their numbers continue through 5025 across the
		/// lines below.
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_START_BUTTON = 5001;
		public const int QUEST_MENU_MSG_EVENT_HEADER_TITLE = 5002;
		/// <summary>
		/// The remaining-time texts for hours and minutes take 5003 and 5004.
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_LIST_LIMIT_REMAINING_TIME_HOURS = 5003;
		public const int QUEST_MENU_MSG_EVENT_LIST_LIMIT_REMAINING_TIME_MINUITES = 5004;
		public const int QUEST_MENU_MSG_EVENT_LIST_HEADER_TITLE = 5005;
		/// <summary>
		/// Each event dialog has a title and a script on consecutive numbers: the start, timeout
		/// and escape dungeon dialogs take 5006 to 5011.
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_DIALOG_START_CONFIRMATION_TITLE = 5006;
		public const int QUEST_MENU_MSG_EVENT_DIALOG_START_CONFIRMATION_SCRIPT = 5007;
		public const int QUEST_MENU_MSG_EVENT_DIALOG_TIMEOUT_CONFIRMATION_TITLE = 5008;
		public const int QUEST_MENU_MSG_EVENT_DIALOG_TIMEOUT_CONFIRMATION_SCRIPT = 5009;
		public const int QUEST_MENU_MSG_EVENT_DIALOG_ESCAPE_DUNGEON_CONFIRMATION_TITLE = 5010;
		public const int QUEST_MENU_MSG_EVENT_DIALOG_ESCAPE_DUNGEON_CONFIRMATION_SCRIPT = 5011;
		/// <summary>
		/// The five grade filter texts (5012 to 5016) follow QuestEventRank order from Beginner to
		/// UltraSuper.
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_BEGINNER_GRADE_FILTER_TEXT = 5012;
		public const int QUEST_MENU_MSG_EVENT_MIDDLE_GRADE_FILTER_TEXT = 5013;
		public const int QUEST_MENU_MSG_EVENT_UPPER_GRADE_FILTER_TEXT = 5014;
		public const int QUEST_MENU_MSG_EVENT_SUPER_GRADE_FILTER_TEXT = 5015;
		public const int QUEST_MENU_MSG_EVENT_ULTRA_SUPER_GRADE_FILTER_TEXT = 5016;
		public const int QUEST_MENU_MSG_EVENT_WEEKLY_DUNGEON_FILTER_TEXT = 5017;
		public const int QUEST_MENU_MSG_EVENT_SUPRISE_DUNGEON_FILTER_TEXT = 5018;
		/// <summary>
		/// The not-allowed order and not-allowed change notices each have a title and a script
		/// pair.
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_NOT_ALLOWED_ORDER_TITLE = 5019;
		public const int QUEST_MENU_MSG_EVENT_NOT_ALLOWED_ORDER_SCRIPT = 5020;
		public const int QUEST_MENU_MSG_EVENT_NOT_ALLOWED_CHANGE_TITLE = 5021;
		public const int QUEST_MENU_MSG_EVENT_NOT_ALLOWED_CHANGE_SCRIPT = 5022;
		public const int QUEST_MENU_MSG_EVENT_NOT_DUNGEON_EXIT_TEXT = 5023;

		/// <summary>
		/// The event quest filter text (5024) sits apart from the weekly and suprise dungeon filter
		/// texts (5017 and 5018).
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_EVENT_QUEST_FILTER_TEXT = 5024;

		public const int QUEST_MENU_MSG_EVENT_DIALOG_TIMEOUT_RETURN_CONFIRMATION_SCRIPT = 5025;

		/// <summary>
		/// The panel remain time title takes 5029, one above the 5028 used for the log message
		/// script.
		/// </summary>
		public const int QUEST_MENU_MSG_EVENT_PANEL_REMAIN_TIME_TITLE = 5029;
	}
}
