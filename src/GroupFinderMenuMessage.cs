// Message numbers of group_finder_menu.msg for the group finder popups.
namespace Briletro
{
	// Nothing in src fixes these numbers: numbered in the order callers first use them, from 501
	// (the 5xx block is the one no screen uses by number).
	public static class GroupFinderMenuMessage
	{
		public const int ENTRY_CANCEL_CONFIRM = 501;
		public const int ENTRY_CANCEL_DONE = 502;
		public const int QUEST_EXIT_CONFIRM = 503;
		public const int QUEST_EXIT_DONE_FAILED = 504;
		public const int QUEST_EXIT_GROUND_CONFIRM = 505;
		public const int QUEST_EXIT_DUNGEON_FAILED = 506;
		public const int ENTRY_APPLY_FAILED = 507;
		public const int ENTRY_APPLY_DONE_FAILED = 508;
		public const int RESULT_FAILED_TITLE = 509;
		public const int RESULT_FAILED_MESSAGE = 510;
		public const int RESULT_SHORTFALL_OF_JOB_LEVEL = 511;
		public const int RESULT_NOT_CLEAR_REQUIRE_QUEST = 512;
		public const int RESULT_NOT_RECEIVE_REQUIRE_QUEST = 513;
		public const int RESULT_NOT_HAVE_COST_ITEM = 514;
		public const int RESULT_NEAR_QUEST_START_TITLE = 515;
		public const int RESULT_NEAR_QUEST_START_MESSEGE = 516;
		public const int RESULT_FORBID_GROUP_FINDER_MAP = 517;
		public const int RESULT_IS_BAN = 518;
		public const int ENTRY_FIX_CANCEL_CONFIRM = 519;
		public const int ENTRY_FIX_CANCEL_DONE = 520;
		public const int ENTRY_FIX_CANCEL_DONE_OTHER = 521;
	}
}
