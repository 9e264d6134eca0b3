/*
 * Collects int constants for skill menu texts, numbered in blocks whose thousands digit follows
 * the name group: root and side menu entries below 1000, the have list at 1xxx, the deck list at
 * 2xxx, info at 3xxx, level-up at 4xxx and the job list at 5001. The blocks leave gaps, so a new
 * entry can join its group without renumbering others. Since the values are const, callers
 * compiled against them keep the old numbers until they are rebuilt.
 */
namespace Briletro
{
	public static class SkillMenuMsgNo
	{
		public const int SKILL_MENU_MSG_ROOT_TITLE = 1;

		/// <summary>
		/// Side menu entries run from 2 to 8 in one sequence, and the _2 variants of combo list and
		/// job skill take 7 and 8.
		/// </summary>
		public const int SKILL_MENU_MSG_SIDE_MENU_EDIT_PLAYER_DECK = 2;
		public const int SKILL_MENU_MSG_SIDE_MENU_EDIT_PARTNER_DECK = 3;
		public const int SKILL_MENU_MSG_SIDE_MENU_LEVELUP = 4;
		public const int SKILL_MENU_MSG_SIDE_MENU_COMBO_LIST = 5;
		public const int SKILL_MENU_MSG_SIDE_MENU_JOB_SKILL = 6;
		public const int SKILL_MENU_MSG_SIDE_MENU_COMBO_LIST_2 = 7;
        public const int SKILL_MENU_MSG_SIDE_MENU_JOB_SKILL_2 = 8;
		/// <summary>
		/// Deck check uses 101–102 and level-up errors use 201–202, so values under 1000 are also
		/// split by hundreds.
		/// </summary>
		public const int SKILL_MENU_MSG_DECK_CHECK_TITLE = 101;
		public const int SKILL_MENU_MSG_DECK_CHECK_MESSAGE = 102;

		public const int SKILL_MENU_MSG_SKILL_LEVELUP_FAILED = 201;
		public const int SKILL_MENU_MSG_SKILL_LEVELUP_MAX = 202;

		public const int SKILL_MENU_MSG_HAVE_LIST_TITLE = 1001;
		/// <summary>
		/// Within the have list, the hundreds digit separates filters (11xx), buttons (12xx) and
		/// sorts (13xx).
		/// </summary>
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_FIRE = 1101;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_WATER = 1102;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_EARTH = 1103;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_WIND = 1104;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_BUFF = 1105;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_DEBUFF = 1106;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_NONE = 1107;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_SUPPORT = 1108;
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_ALL = 1109;
		public const int SKILL_MENU_MSG_HAVE_LIST_BUTTON_SET = 1201;
		public const int SKILL_MENU_MSG_HAVE_LIST_BUTTON_REMOVE = 1202;
		public const int SKILL_MENU_MSG_HAVE_LIST_BUTTON_LEVELUP = 1203;
		/// <summary>
		/// Each sort pairs an odd ASC value with the next even DESC value, for example 1301/1302
		/// for obtained time, so DESC always equals ASC + 1.
		/// </summary>
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_OBTAINED_TIME_ASC = 1301;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_OBTAINED_TIME_DESC = 1302;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_RARE_RANK_ASC = 1303;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_RARE_RANK_DESC = 1304;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_LEVEL_ASC = 1305;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_LEVEL_DESC = 1306;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_ATTACK_ASC = 1307;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_ATTACK_DESC = 1308;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_COST_ASC = 1309;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_COST_DESC = 1310;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_DEFAULT_ASC = 1311;
		public const int SKILL_MENU_MSG_HAVE_LIST_SORT_DEFAULT_DESC = 1312;
		/// <summary>
		/// The two target filters continue the 13xx sequence after the sort pairs rather than
		/// joining the 11xx filters, so a hundreds-digit check groups them with the sorts.
		/// </summary>
		public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_TARGET_SINGLE = 1313;
        public const int SKILL_MENU_MSG_HAVE_LIST_FILTER_TARGET_OVERALL = 1314;

		public const int SKILL_MENU_MSG_DECK_LIST_TOTAL_COST = 2001;
		public const int SKILL_MENU_MSG_DECK_LIST_TOTAL_ATTACK = 2002;
		public const int SKILL_MENU_MSG_DECK_LIST_EMPTY = 2101;

		public const int SKILL_MENU_MSG_INFO_LEVEL = 3001;
		public const int SKILL_MENU_MSG_INFO_ONLY = 3002;
		public const int SKILL_MENU_MSG_INFO_LEVELUP_EXPLANATION = 3003;
		public const int SKILL_MENU_MSG_INFO_LEVELUP_ADD = 3004;
		public const int SKILL_MENU_MSG_INFO_DECK_NAME = 3005;
		/// <summary>
		/// Weapon categories run from 3101 to 3116 without gaps inside info's 31xx sub-block, and
		/// the timing and attack details follow at 32xx.
		/// </summary>
		public const int SKILL_MENU_MSG_INFO_CATEGORY_SWORD = 3101;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_TWO_HAND_SWORD = 3102;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_DAGGER = 3103;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_AXE = 3104;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_TWO_HAND_AXE = 3105;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_MALLET = 3106;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_TWO_HAND_MALLET = 3107;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_SPEAR = 3108;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_TWO_HAND_SPEAR = 3109;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_ROD = 3110;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_BOW = 3111;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_BARE_HANDS = 3112;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_HANDS = 3113;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_BLADE = 3114;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_SHIELD = 3115;
		public const int SKILL_MENU_MSG_INFO_CATEGORY_DUAL_WEAPON = 3116;

		public const int SKILL_MENU_MSG_INFO_READY_TIME = 3201;
		public const int SKILL_MENU_MSG_INFO_CAST_TIME = 3202;
		public const int SKILL_MENU_MSG_INFO_COOL_TIME = 3203;
		public const int SKILL_MENU_MSG_INFO_COMBO_TARGET = 3204;
		public const int SKILL_MENU_MSG_INFO_ATTACK = 3205;

		public const int SKILL_MENU_MSG_LV_UP_ZELL_NAME = 4001;
		public const int SKILL_MENU_MSG_LV_UP_ZELL = 4002;
		public const int SKILL_MENU_MSG_LV_UP_ITEM = 4003;

		public const int SKILL_MENU_MSG_JOB_LIST_TITLE = 5001;
	}
}
