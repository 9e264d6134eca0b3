/*
 * Collects int sound identifiers grouped into numeric ranges: music below 1000, UI and quest
 * effects at 10xx–11xx, title, gacha and battle effects at 20xx–21xx, guard, avoid, casino,
 * fishing and mining effects at 30xx–39xx, and ambient sounds at 8xxx. Every value is distinct. As
 * consts, they are copied into calling code at compile time.
 */
namespace Briletro
{
	public static class SoundConstant
	{
		public const int BGM_TITLE = 1;
		public const int BGM_SETTING_WIZARD = 2;
		public const int BGM_CHARACTER_CREATE = 3;
		/// <summary>
		/// Music values skip from 3 to 7, so no constant here uses 4 to 6.
		/// </summary>
		public const int BGM_EVENT_BATTLE_02 = 7;

		public const int SE_UI_SCREEN_CANCEL = 1001;
		public const int SE_UI_SCREEN_CURSORMOVE = 1002;
		public const int SE_UI_SCREEN_SLIDERMOVE = 1003;
		public const int SE_UI_SCREEN_OK = 1004;
		public const int SE_UI_LOGIN_STAMP = 1005;
		public const int SE_UI_SKILL_UP = 1006;
		public const int SE_UI_YOME_LOVE_UP = 1007;
		public const int SE_UI_NOTICE_ICON = 1008;
		public const int SE_UI_SHATTER = 1009;
		public const int SE_UI_LEVELGAUGE_GROW = 1010;
		public const int SE_UI_COUNT = 1011;

		public const int SE_QUEST_START = 1101;
		public const int SE_QUEST_CLEAR = 1102;
		public const int SE_SUB_QUEST_START = 1103;
		public const int SE_SUB_QUEST_CLEAR = 1104;
		public const int SE_EVENT_QUEST_START = 1105;
		public const int SE_EVENT_QUEST_CLEAR = 1106;
		public const int SE_EVENT_QUEST_CLEAR_LONG = 1107;

		public const int SE_OP_TITLE_START = 2001;
		public const int SE_OP_MAKE_SLIDE = 2002;

		/// <summary>
		/// Gacha effects continue the 20xx run straight after the two opening-title sounds at 2001
		/// and 2002, so 2003 to 2009 are gacha sounds.
		/// </summary>
		public const int SE_GACHA_LOOP = 2003;
		public const int SE_GACHA_WOOD = 2004;
		public const int SE_GACHA_SILVER = 2005;
		public const int SE_GACHA_GOLD = 2006;
		public const int SE_GACHA_ITEM = 2007;
		public const int SE_GACHA_STAR = 2008;
		public const int SE_GACHA_CARD_FRAME = 2009;

		public const int SE_BTL_TARGET = 2101;
		public const int SE_BTL_ENEMY_DOWN = 2102;
		public const int SE_BTL_LEVELUP = 2103;
		public const int SE_FRIEND_IINE = 2104;
		public const int SE_TREASURE_OPEN = 2105;
		public const int SE_BTL_SKILL_CHANGE = 2106;
		public const int SE_HEAL_ITEM = 2107;
		public const int SE_BTL_START = 2108;
		public const int SE_BTL_SKILL_CHARGE = 2109;
		public const int SE_BTL_SKILL_SELECT = 2110;
		public const int SE_BTL_SKILL_START = 2111;
		public const int SE_BTL_COMBO_SKILL_START = 2112;
		public const int SE_BTL_PvP_WIN = 2113;

		public const int SE_BTL_GUARD_1 = 3011;
		public const int SE_BTL_AVOID_1 = 3021;

		/// <summary>
		/// Casino effects are split by game into tens: 380x for betting, 381x for blackjack and
		/// 382x for roulette.
		/// </summary>
		public const int SE_CASINO_BET = 3801;
		public const int SE_CASINO_BET_CANCEL = 3802;

		public const int SE_CASINO_BJ_CARD = 3811;
		public const int SE_CASINO_BJ_OPEN = 3812;
		public const int SE_CASINO_BJ_BJ = 3813;
		public const int SE_CASINO_BJ_BUST = 3814;
		public const int SE_CASINO_BJ_WIN = 3815;
		public const int SE_CASINO_BJ_LOSE = 3816;
		public const int SE_CASINO_BJ_PUSH = 3817;

		/// <summary>
		/// SE_CASINO_ROULETTE_SPINING2 takes 3827, after SE_CASINO_ROULETTE_IN at 3826, rather than
		/// the value next to SE_CASINO_ROULETTE_SPINING at 3825.
		/// </summary>
		public const int SE_CASINO_ROULETTE_SPIN = 3821;
		public const int SE_CASINO_ROULETTE_GET = 3822;
		public const int SE_CASINO_ROULETTE_WIN = 3823;
		public const int SE_CASINO_ROULETTE_LOSE = 3824;
		public const int SE_CASINO_ROULETTE_SPINING = 3825;
		public const int SE_CASINO_ROULETTE_IN = 3826;
		public const int SE_CASINO_ROULETTE_SPINING2 = 3827;

		public const int SE_FISHING_CASTING = 3901;
		public const int SE_FISHING_TOUCHDOWN = 3902;
		public const int SE_FISHING_HIT = 3903;
		public const int SE_FISHING_SUCCESS = 3904;
		public const int SE_FISHING_FAIL = 3905;
		public const int SE_FISHING_BATTLE = 3906;

		public const int SE_MINING_HIT = 3951;

		/// <summary>
		/// Ambient values put footsteps at 800x and environment sounds at 810x.
		/// </summary>
		public const int AMB_FOOT_PC_STONE_01 = 8001;
		public const int AMB_FOOT_PC_SOIL_01 = 8002;
		public const int AMB_WATER = 8101;
		public const int AMB_WIND = 8102;
		public const int AMB_SEA = 8103;
	}
}
