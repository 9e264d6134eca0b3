/*
 * Holds a flat set of named integer constants for the status, profile, passive, equipment, adjust
 * and template screens, grouped into numeric ranges by name prefix. The class has no methods and
 * no state, so callers only read the values. Because they are const, the C# compiler copies each
 * value into every caller, so changing a number means rebuilding the code that uses it. Every
 * value here is distinct, and the blocks leave gaps so a new entry can go at the end of its block
 * without renumbering. Lists that look parallel in different blocks do not always keep one order
 * or one fixed offset.
 */
namespace Briletro
{
	/// <summary>
	/// Being static, the class cannot be created or inherited. The owning screen follows from the
	/// range a number falls in, not from any field.
	/// </summary>
	public static class StatusMenuMsgNo
	{
		/// <summary>
		/// The lowest block, 1 to 7, covers the root title and the side-menu entries. These
		/// side-menu values do not follow the order of the 10001 to 10006 block: status is 7 here
		/// but 10001 there. Neither list can be mapped to the other by adding one fixed amount.
		/// </summary>
		public const int STATUS_MENU_MSG_ROOT_TITLE = 1;
		public const int STATUS_MENU_MSG_SIDE_MENU_NORMAL_EQUIP = 2;
		public const int STATUS_MENU_MSG_SIDE_MENU_AVATAR_EQUIP = 3;
		public const int STATUS_MENU_MSG_SIDE_MENU_SUB_EQUIP = 4;
		public const int STATUS_MENU_MSG_SIDE_MENU_ADJUST = 5;
		public const int STATUS_MENU_MSG_SIDE_MENU_PROFILE = 6;
		public const int STATUS_MENU_MSG_SIDE_MENU_STATUS = 7;
		/// <summary>
		/// Values 51 to 54 sit between the side-menu block and the slot block, leaving room to grow
		/// 8 to 50 and 55 to 100.
		/// </summary>
		public const int STATUS_MENU_MSG_EDIT_PROFILE_PLACEHOLDER = 51;
		public const int STATUS_MENU_MSG_CONFIRM_HEAD_AVATAR = 52;
		public const int STATUS_MENU_MSG_ALERT_PROFILE_TITLE = 53;
		public const int STATUS_MENU_MSG_ALERT_PROFILE_CONTENT = 54;
		/// <summary>
		/// Slots 101 to 105 line up with 1001 to 1005 by adding 900 (101 + 900 = 1001, 105 + 900 =
		/// 1005). The offset stops there: three accessory entries (106 to 108) meet a single 1006,
		/// and the sub slot is 110 here against 1007 there.
		/// </summary>
		public const int STATUS_MENU_MSG_EQUIP_RIGHT_ARM = 101;
		public const int STATUS_MENU_MSG_EQUIP_LEFT_ARM = 102;
		public const int STATUS_MENU_MSG_EQUIP_HEAD = 103;
		public const int STATUS_MENU_MSG_EQUIP_TOP = 104;
		public const int STATUS_MENU_MSG_EQUIP_BOTTOM = 105;
		public const int STATUS_MENU_MSG_EQUIP_ACCE1 = 106;
		public const int STATUS_MENU_MSG_EQUIP_ACCE2 = 107;
		public const int STATUS_MENU_MSG_EQUIP_ACCE3 = 108;
		public const int STATUS_MENU_MSG_EQUIP_UNEQUIP = 109;
		public const int STATUS_MENU_MSG_EQUIP_SUB_SLOT = 110;
		/// <summary>
		/// Values 201 to 204 form a small separate block. The head on/off pair is 202 and 203,
		/// distinct from the head slot at 103.
		/// </summary>
		public const int STATUS_MENU_MSG_LV = 201;
		public const int STATUS_MENU_MSG_EQUIP_HEAD_OFF = 202;
		public const int STATUS_MENU_MSG_EQUIP_HEAD_ON = 203;
		public const int STATUS_MENU_MSG_COURSE_BUTTON = 204;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_RIGHT_ARM = 1001;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_LEFT_ARM = 1002;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_HEAD = 1003;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_TOP = 1004;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_BOTTOM = 1005;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_ACCESSORY = 1006;
		public const int STATUS_MENU_MSG_HAVE_EQUIP_TITLE_SUB_EQUIP = 1007;
		/// <summary>
		/// The adjust range uses its hundreds digit as a sub-group: 20xx for the title, 21xx for
		/// buttons, 22xx for tabs and 23xx for per-axis fields.
		/// </summary>
		public const int STATUS_MENU_MSG_ADJUST_TITLE = 2001;
		public const int STATUS_MENU_MSG_ADJUST_RESET_BUTTON = 2101;
		public const int STATUS_MENU_MSG_ADJUST_ALL_RESET_BUTTON = 2102;
		public const int STATUS_MENU_MSG_ADJUST_CLOSE_BUTTON = 2103;
		public const int STATUS_MENU_MSG_ADJUST_SYNC_BUTTON = 2104;
		/// <summary>
		/// The three tabs come in the same order as the three axis triples below. An axis value is
		/// 2301 + 3 × (tab − 2201) + axis index, where X is 0, Y is 1 and Z is 2. For example,
		/// rotate (2202) with Y gives 2301 + 3 + 1 = 2305, which matches
		/// STATUS_MENU_MSG_ADJUST_ROT_Y.
		/// </summary>
		public const int STATUS_MENU_MSG_ADJUST_TAB_MOVE = 2201;
		public const int STATUS_MENU_MSG_ADJUST_TAB_ROTATE = 2202;
		public const int STATUS_MENU_MSG_ADJUST_TAB_SCALE = 2203;
		public const int STATUS_MENU_MSG_ADJUST_POS_X = 2301;
		public const int STATUS_MENU_MSG_ADJUST_POS_Y = 2302;
		public const int STATUS_MENU_MSG_ADJUST_POS_Z = 2303;
		public const int STATUS_MENU_MSG_ADJUST_ROT_X = 2304;
		public const int STATUS_MENU_MSG_ADJUST_ROT_Y = 2305;
		public const int STATUS_MENU_MSG_ADJUST_ROT_Z = 2306;
		public const int STATUS_MENU_MSG_ADJUST_SCALE_X = 2307;
		public const int STATUS_MENU_MSG_ADJUST_SCALE_Y = 2308;
		public const int STATUS_MENU_MSG_ADJUST_SCALE_Z = 2309;
		/// <summary>
		/// The title is 3001 and the field entries run without gaps from 3101 to 3128, so a new
		/// field would take 3129.
		/// </summary>
		public const int STATUS_MENU_MSG_STATUS_TITLE = 3001;
		public const int STATUS_MENU_MSG_STATUS_EXP = 3101;
		public const int STATUS_MENU_MSG_STATUS_NEXT_EXP = 3102;
		public const int STATUS_MENU_MSG_STATUS_HP = 3103;
		public const int STATUS_MENU_MSG_STATUS_TOTAL_POWER = 3104;
		public const int STATUS_MENU_MSG_STATUS_ATTACK = 3105;
		public const int STATUS_MENU_MSG_STATUS_DEFENSE = 3106;
		public const int STATUS_MENU_MSG_STATUS_MAGIC_ATTACK = 3107;
		public const int STATUS_MENU_MSG_STATUS_MAGIC_DEFENSE = 3108;
		/// <summary>
		/// In this block the elements go fire, water, wind, earth. Attack is 3109 to 3112 and
		/// defense is 3113 to 3116, so each defense value is its attack value plus 4. The detail
		/// block at 112xx and the passive block at 114xx use a different element order.
		/// </summary>
		public const int STATUS_MENU_MSG_STATUS_ATTACK_FIRE = 3109;
		public const int STATUS_MENU_MSG_STATUS_ATTACK_WATER = 3110;
		public const int STATUS_MENU_MSG_STATUS_ATTACK_WIND = 3111;
		public const int STATUS_MENU_MSG_STATUS_ATTACK_EARTH = 3112;
		public const int STATUS_MENU_MSG_STATUS_DEFENSE_FIRE = 3113;
		public const int STATUS_MENU_MSG_STATUS_DEFENSE_WATER = 3114;
		public const int STATUS_MENU_MSG_STATUS_DEFENSE_WIND = 3115;
		public const int STATUS_MENU_MSG_STATUS_DEFENSE_EARTH = 3116;
		public const int STATUS_MENU_MSG_STATUS_DAMAGE_LIMIT = 3117;
		public const int STATUS_MENU_MSG_STATUS_ATTACK_COUNT_LIMIT = 3118;
		public const int STATUS_MENU_MSG_STATUS_ID = 3119;
		public const int STATUS_MENU_MSG_STATUS_FAVORABILITY = 3120;
		public const int STATUS_MENU_MSG_STATUS_PASSIVE = 3121;
		public const int STATUS_MENU_MSG_STATUS_EQUIP_PASSIVE = 3122;
		public const int STATUS_MENU_MSG_STATUS_JOB_PASSIVE = 3123;
		public const int STATUS_MENU_MSG_STATUS_JOB_PASSIVE_JOB = 3124;
		public const int STATUS_MENU_MSG_STATUS_JOB_PASSIVE_COMMON = 3125;
		public const int STATUS_MENU_MSG_STATUS_PASSIVE_TYPE_EQUIP = 3126;
		public const int STATUS_MENU_MSG_STATUS_PROFILE = 3127;
		public const int STATUS_MENU_MSG_STATUS_LIKE_POINT = 3128;
		/// <summary>
		/// The 40xx values are the detail tabs. The 41xx run mixes three passive filters (4101 to
		/// 4103) with alert entries (4104 to 4118), so a check of 4101 to 4199 would catch both
		/// kinds.
		/// </summary>
		public const int STATUS_MENU_MSG_STATUS_DETAIL_TAB_STATUS = 4001;
		public const int STATUS_MENU_MSG_STATUS_DETAIL_TAB_PASSIVE = 4002;
		public const int STATUS_MENU_MSG_STATUS_DETAIL_TAB_JOB = 4003;
		public const int STATUS_MENU_MSG_PASSIVE_FILTER_CHARACTER = 4101;
		public const int STATUS_MENU_MSG_PASSIVE_FILTER_JOB = 4102;
		public const int STATUS_MENU_MSG_PASSIVE_FILTER_EQUIP = 4103;
		/// <summary>
		/// The player and YOME alerts keep the same equip, sub, avatar order, so each YOME value is
		/// its player value plus 3 (4104 + 3 = 4107).
		/// </summary>
		public const int STATUS_MENU_MSG_ALERT_PLAYER_EQUIP = 4104;
		public const int STATUS_MENU_MSG_ALERT_PLAYER_SUB = 4105;
		public const int STATUS_MENU_MSG_ALERT_PLAYER_AVATAR = 4106;
		public const int STATUS_MENU_MSG_ALERT_YOME_EQUIP = 4107;
		public const int STATUS_MENU_MSG_ALERT_YOME_SUB = 4108;
		public const int STATUS_MENU_MSG_ALERT_YOME_AVATAR = 4109;
		public const int STATUS_MENU_MSG_ALERT_CANT_EQUIP_TITLE = 4110;
		public const int STATUS_MENU_MSG_ALERT_EQUIP_WEAPON = 4111;
		public const int STATUS_MENU_MSG_ALERT_REMOVE_WEAPON = 4112;
		/// <summary>
		/// The overwrite alerts run from 4113 to 4118, where 4114 and 4115 name the player and the
		/// partner, and 4116 to 4118 name the three equip kinds.
		/// </summary>
		public const int STATUS_MENU_MSG_ALERT_OVERWRITE_EQUIP_REMOVE_AVATAR_WEAPON = 4113;
		public const int STATUS_MENU_MSG_ALERT_OVERWRITE_EQUIP_PLAYER = 4114;
		public const int STATUS_MENU_MSG_ALERT_OVERWRITE_EQUIP_PARTNER = 4115;
		public const int STATUS_MENU_MSG_ALERT_OVERWRITE_EQUIP_NORMAL_EQUIP = 4116;
		public const int STATUS_MENU_MSG_ALERT_OVERWRITE_EQUIP_SUB_EQUIP = 4117;
		public const int STATUS_MENU_MSG_ALERT_OVERWRITE_EQUIP_AVATAR_EQUIP = 4118;
		/// <summary>
		/// The 10001 to 10006 side-menu values and the 10101 to 10102 character choices are
		/// separate blocks, 100 apart.
		/// </summary>
		public const int STATUS_SIDE_MENU_STATUS = 10001;
		public const int STATUS_SIDE_MENU_NORMAL_EQUIP = 10002;
		public const int STATUS_SIDE_MENU_AVATAR_EQUIP = 10003;
		public const int STATUS_SIDE_MENU_AVATAR_ADJUST = 10004;
		public const int STATUS_SIDE_MENU_AVATAR_BUILDUP = 10005;
		public const int STATUS_SIDE_MENU_AVATAR_SLOT = 10006;
		public const int STATUS_CHARACTER_SELECT_PLAYER = 10101;
		public const int STATUS_CHARACTER_SELECT_PARTNER = 10102;
		/// <summary>
		/// The window tabs fill 11001 to 11003 and the profile fields fill 11101 to 11112. The
		/// 111xx block goes on to 112xx, 113xx and so on, each hundred holding one screen's list.
		/// </summary>
		public const int STATUS_WINDOW_TAB_PROFILE = 11001;
		public const int STATUS_WINDOW_TAB_STATUS = 11002;
		public const int STATUS_WINDOW_TAB_PASSIVE = 11003;
		public const int PROFILE_MENU_NAME = 11101;
		public const int PROFILE_MENU_ID = 11102;
		public const int PROFILE_MENU_TOTAL_POWER = 11103;
		public const int PROFILE_MENU_HOME_POINT = 11104;
		public const int PROFILE_MENU_JOB = 11105;
		public const int PROFILE_MENU_LEVEL = 11106;
		public const int PROFILE_MENU_BOND = 11107;
		public const int PROFILE_MENU_COMMENT = 11108;
		public const int PROFILE_MENU_LIKE = 11109;
		public const int PROFILE_MENU_FABORABILITY = 11110;
		public const int PROFILE_MENU_EXPLANATION = 11111;
		public const int PROFILE_MENU_CASINOMEDAL = 11112;
		/// <summary>
		/// In the simple set (11205 to 11208) the order is attack, magic attack, defense, magic
		/// defense. In the detail set (11209 to 11212) it is attack, defense, magic attack, magic
		/// defense. So the two sets do not map by a single offset.
		/// </summary>
		public const int STATUS_MENU_SIMPLE_BUTTON = 11201;
		public const int STATUS_MENU_DETAIL_BUTTON = 11202;
		public const int STATUS_MENU_TOTAL_POWER = 11203;
		public const int STATUS_MENU_HP = 11204;
		public const int STATUS_MENU_SIMPLE_ATTACK = 11205;
		public const int STATUS_MENU_SIMPLE_MAGIC_ATTACK = 11206;
		public const int STATUS_MENU_SIMPLE_DEFENSE = 11207;
		public const int STATUS_MENU_SIMPLE_MAGIC_DEFENSE = 11208;
		public const int STATUS_MENU_DETAIL_ATTACK = 11209;
		public const int STATUS_MENU_DETAIL_DEFENSE = 11210;
		public const int STATUS_MENU_DETAIL_MAGIC_ATTACK = 11211;
		public const int STATUS_MENU_DETAIL_MAGIC_DEFENSE = 11212;
		/// <summary>
		/// Each detail element takes an attack/defense pair, with defense one above attack. The
		/// elements go fire, water, earth, wind, so earth attack is 11217 and wind attack is 11219.
		/// </summary>
		public const int STATUS_MENU_DETAIL_FIRE_ATTACK = 11213;
		public const int STATUS_MENU_DETAIL_FIRE_DEFENSE = 11214;
		public const int STATUS_MENU_DETAIL_WATER_ATTACK = 11215;
		public const int STATUS_MENU_DETAIL_WATER_DEFENSE = 11216;
		public const int STATUS_MENU_DETAIL_EARTH_ATTACK = 11217;
		public const int STATUS_MENU_DETAIL_EARTH_DEFENSE = 11218;
		public const int STATUS_MENU_DETAIL_WIND_ATTACK = 11219;
		public const int STATUS_MENU_DETAIL_WIND_DEFENSE = 11220;
		public const int STATUS_MENU_DETAIL_DAMAGE_LIMIT = 11221;
		public const int STATUS_MENU_DETAIL_ATTACK_LIMIT = 11222;
		/// <summary>
		/// Item categories and target parts share 113xx and are interleaved. Categories run 11303
		/// to 11316, but shield (11322) and dual weapon (11327) sit among the part entries. A range
		/// test of 11303 to 11316 for categories would therefore miss both of them.
		/// </summary>
		public const int PASSIVE_MENU_LIST_BUTTON = 11301;
		public const int PASSIVE_MENU_TOTAL_BUTTON = 11302;
		public const int PASSIVE_MENU_ITEM_CATEGORY_SWORD = 11303;
		public const int PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_SWORD = 11304;
		public const int PASSIVE_MENU_ITEM_CATEGORY_DAGGER = 11305;
		public const int PASSIVE_MENU_ITEM_CATEGORY_AXE = 11306;
		public const int PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_AXE = 11307;
		public const int PASSIVE_MENU_ITEM_CATEGORY_MALLET = 11308;
		public const int PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_MALLET = 11309;
		public const int PASSIVE_MENU_ITEM_CATEGORY_SPEAR = 11310;
		public const int PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_SPEAR = 11311;
		public const int PASSIVE_MENU_ITEM_CATEGORY_ROD = 11312;
		public const int PASSIVE_MENU_ITEM_CATEGORY_BOW = 11313;
		public const int PASSIVE_MENU_ITEM_CATEGORY_BARE_HANDS = 11314;
		public const int PASSIVE_MENU_ITEM_CATEGORY_HANDS = 11315;
		public const int PASSIVE_MENU_ITEM_CATEGORY_BLADE = 11316;
		public const int PASSIVE_MENU_EQUIPPED_WEAPON = 11317;
		public const int PASSIVE_MENU_TARGET_PARTS_HEAD = 11318;
		public const int PASSIVE_MENU_TARGET_PARTS_TOP = 11319;
		public const int PASSIVE_MENU_TARGET_PARTS_BOTTOM = 11320;
		public const int PASSIVE_MENU_TARGET_PARTS_WEAPON = 11321;
		public const int PASSIVE_MENU_ITEM_CATEGORY_SHIELD = 11322;
		public const int PASSIVE_MENU_TARGET_PARTS_ACCESSORY = 11323;
		public const int PASSIVE_MENU_TARGET_PARTS_MAIN_WEAPON = 11324;
		public const int PASSIVE_MENU_TARGET_PARTS_SUB_WEAPON = 11325;
		public const int PASSIVE_MENU_TARGET_PARTS_SUB_EQUIP = 11326;
		public const int PASSIVE_MENU_ITEM_CATEGORY_DUAL_WEAPON = 11327;
		/// <summary>
		/// The combat parameters fill 11401 to 11439 with no gaps. The elements go fire, water,
		/// earth, wind, prima, ether, with attack at 11406 to 11411 and defense at 11412 to 11417.
		/// Each defense value is its attack value plus 6, for example fire 11406 + 6 = 11412.
		/// </summary>
		public const int PASSIVE_MENU_TARGET_PARAM_HP = 11401;
		public const int PASSIVE_MENU_TARGET_PARAM_ATTACK = 11402;
		public const int PASSIVE_MENU_TARGET_PARAM_DEFENSE = 11403;
		public const int PASSIVE_MENU_TARGET_PARAM_MAGIC_ATTACK = 11404;
		public const int PASSIVE_MENU_TARGET_PARAM_MAGIC_DEFENSE = 11405;
		public const int PASSIVE_MENU_TARGET_PARAM_FIRE_ATTACK = 11406;
		public const int PASSIVE_MENU_TARGET_PARAM_WATER_ATTACK = 11407;
		public const int PASSIVE_MENU_TARGET_PARAM_EARTH_ATTACK = 11408;
		public const int PASSIVE_MENU_TARGET_PARAM_WIND_ATTACK = 11409;
		public const int PASSIVE_MENU_TARGET_PARAM_PRIMA_ATTACK = 11410;
		public const int PASSIVE_MENU_TARGET_PARAM_ETHER_ATTACK = 11411;
		public const int PASSIVE_MENU_TARGET_PARAM_FIRE_DEFENSE = 11412;
		public const int PASSIVE_MENU_TARGET_PARAM_WATER_DEFENSE = 11413;
		public const int PASSIVE_MENU_TARGET_PARAM_EARTH_DEFENSE = 11414;
		public const int PASSIVE_MENU_TARGET_PARAM_WIND_DEFENSE = 11415;
		public const int PASSIVE_MENU_TARGET_PARAM_PRIMA_DEFENSE = 11416;
		public const int PASSIVE_MENU_TARGET_PARAM_ETHER_DEFENSE = 11417;
		public const int PASSIVE_MENU_TARGET_PARAM_DAMAGE_LIMIT = 11418;
		public const int PASSIVE_MENU_TARGET_PARAM_ATTACK_COUNT_LIMIT = 11419;
		public const int PASSIVE_MENU_TARGET_PARAM_ATTACK_COUNT = 11420;
		public const int PASSIVE_MENU_TARGET_PARAM_HEAL_HP = 11421;
		public const int PASSIVE_MENU_TARGET_PARAM_REVIVE_RATE = 11422;
		public const int PASSIVE_MENU_TARGET_PARAM_REVIVE_HP = 11423;
		public const int PASSIVE_MENU_TARGET_PARAM_CIRITICAL_INCIDENCE = 11424;
		public const int PASSIVE_MENU_TARGET_PARAM_CIRITICAL_EFFECT = 11425;
		public const int PASSIVE_MENU_TARGET_PARAM_CRITICAL_TIME = 11426;
		public const int PASSIVE_MENU_TARGET_PARAM_INERVAL_HP_CURE_AMOUNT = 11427;
		public const int PASSIVE_MENU_TARGET_PARAM_INERVAL_HP_CURE_PERIOD = 11428;
		public const int PASSIVE_MENU_TARGET_PARAM_ORC_SPECIAL_ATTACK = 11429;
		public const int PASSIVE_MENU_TARGET_PARAM_COOL_DOWN_TIME = 11430;
		public const int PASSIVE_MENU_TARGET_PARAM_DAMAGE_OF_TIME_AMOUNT = 11431;
		public const int PASSIVE_MENU_TARGET_PARAM_DAMAGE_OF_TIME_PERIOD = 11432;
		public const int PASSIVE_MENU_TARGET_PARAM_DAMAGE_CUT_UPPER_LIMIT_ONCE = 11433;
		public const int PASSIVE_MENU_TARGET_PARAM_USE_HP = 11434;
		public const int PASSIVE_MENU_TARGET_PARAM_HATE_RATE_AT_ATTACK = 11435;
		public const int PASSIVE_MENU_TARGET_PARAM_DIRECT_ATTACK = 11436;
		public const int PASSIVE_MENU_TARGET_PARAM_CAST_TIME = 11437;
		public const int PASSIVE_MENU_TARGET_PARAM_REACTION_HP = 11438;
		public const int PASSIVE_MENU_TARGET_PARAM_DAMAGE_RATE = 11439;
		/// <summary>
		/// The 115xx block holds non-combat parameters, 11501 to 11508, kept apart from the 114xx
		/// combat list.
		/// </summary>
		public const int PASSIVE_MENU_TARGET_PARAM_BATTLE_MONEY = 11501;
		public const int PASSIVE_MENU_TARGET_PARAM_BATTLE_REWARD_ITEM = 11502;
		public const int PASSIVE_MENU_TARGET_PARAM_BATTLE_EXP = 11503;
		public const int PASSIVE_MENU_TARGET_PARAM_BAZAR_EXHIBIT_NUMBER = 11504;
		public const int PASSIVE_MENU_TARGET_PARAM_IGNORE_ENCOUNT = 11505;
		public const int PASSIVE_MENU_TARGET_PARAM_SUB_EQUIP = 11506;
		public const int PASSIVE_MENU_TARGET_PARAM_DECK_NUMBER_ADDITION = 11507;
		public const int PASSIVE_MENU_TARGET_PARAM_DUAL_WEAPON_ENABLED = 11508;
		/// <summary>
		/// Only two unit entries exist, seconds at 11601 and percentage at 11602.
		/// </summary>
		public const int PASSIVE_MENU_TARGET_PARAM_UNIT_SECOND = 11601;
		public const int PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE = 11602;
		/// <summary>
		/// These five mirror 11401 to 11405 in the same order, so each partner value is its
		/// counterpart plus 300 (11403 + 300 = 11703).
		/// </summary>
		public const int PASSIVE_MENU_TARGET_PARAM_HP_PARTNER = 11701;
		public const int PASSIVE_MENU_TARGET_PARAM_ATTACK_PARTNER = 11702;
		public const int PASSIVE_MENU_TARGET_PARAM_DEFENSE_PARTNER = 11703;
		public const int PASSIVE_MENU_TARGET_PARAM_MAGIC_ATTACK_PARTNER = 11704;
		public const int PASSIVE_MENU_TARGET_PARAM_MAGIC_DEFENSE_PARTNER = 11705;
		/// <summary>
		/// The equipment-menu range uses its tens digit as a sub-group: 1200x for preview, 1201x
		/// for list tabs, 1202x for detail buttons and 1205x for detail fields.
		/// </summary>
		public const int EQUIP_MENU_PREVIEW_ON = 12001;
		public const int EQUIP_MENU_PREVIEW_OFF = 12002;
		public const int EQUIP_LIST_MENU_MAIN_TAB = 12011;
		public const int EQUIP_LIST_MENU_SUB_TAB = 12012;
		public const int EQUIP_LIST_MENU_EMPTY = 12013;
		public const int EQUIP_LIST_MENU_AVATAR_TAB = 12014;
		/// <summary>
		/// The dresser tab (12015) and its empty entry (12016) follow the avatar tab, after the
		/// plain empty entry at 12013.
		/// </summary>
		public const int EQUIP_LIST_MENU_DRESSER_TAB = 12015;
		public const int EQUIP_LIST_MENU_EMPTY_DRESSER = 12016;
		public const int EQUIP_DETAIL_MENU_DETAIL_BUTTON = 12021;
		public const int EQUIP_DETAIL_MENU_CLOSE_BUTTON = 12022;
		public const int EQUIP_DETAIL_MENU_ATTACH_BUTTON = 12023;
		public const int EQUIP_DETAIL_MENU_DETTACH_BUTTON = 12024;
		public const int EQUIP_DETAIL_MENU_BUILDUP_BUTTON = 12025;
		public const int EQUIP_DETAIL_MENU_DYEING_BUTTON = 12026;
		public const int EQUIP_DETAIL_MENU_ADJUST_BUTTON = 12027;
		/// <summary>
		/// The detail fields begin at 12051 and leave 12028 to 12050 free for more detail buttons.
		/// </summary>
		public const int EQUIP_DETAIL_MENU_LEVEL = 12051;
		public const int EQUIP_DETAIL_MENU_LIMIT_BREAK = 12052;
		public const int EQUIP_DETAIL_MENU_LIMIT_DYEING = 12053;
		public const int EQUIP_DETAIL_MENU_LIMIT_STATUS = 12054;
		/// <summary>
		/// The adjust-dialog entries form their own 13xxx block, apart from the 2xxx adjust block
		/// above.
		/// </summary>
		public const int EQUIP_ADJUST_EMPTY = 13001;
		public const int EQUIP_ADJUST_DECISION_BUTTON = 13002;
		public const int EQUIP_ADJUST_CANCEL_BUTTON = 13003;
		public const int EQUIP_ADJUST_RESET_BUTTON = 13004;
		/// <summary>
		/// The template entries run from 14001 to 14036 without a gap, so a new template entry
		/// would take 14037.
		/// </summary>
		public const int EQUIP_TEMPLATE_OPEN_BUTTON = 14001;
		public const int EQUIP_TEMPLATE_BUTTON_EQUIP = 14002;
		public const int EQUIP_TEMPLATE_BUTTON_ADD = 14003;
		public const int EQUIP_TEMPLATE_BUTTON_UPDATE = 14004;
		public const int EQUIP_TEMPLATE_BUTTON_RENAME = 14005;
		public const int EQUIP_TEMPLATE_BUTTON_MOVE = 14006;
		public const int EQUIP_TEMPLATE_BUTTON_DELETE = 14007;
		public const int EQUIP_TEMPLATE_BUTTON_SELECT = 14008;
		public const int EQUIP_TEMPLATE_POPUP_TEMPLATE_TITLE = 14009;
		public const int EQUIP_TEMPLATE_POPUP_TEMPLATE_MSG_ADD = 14010;
		public const int EQUIP_TEMPLATE_POPUP_TEMPLATE_MSG_UPDATE = 14011;
		public const int EQUIP_TEMPLATE_POPUP_TEMPLATE_MSG_LIMIT = 14012;
		public const int EQUIP_TEMPLATE_POPUP_RENAME_TITLE = 14013;
		public const int EQUIP_TEMPLATE_POPUP_RENAME_MSG = 14014;
		public const int EQUIP_TEMPLATE_POPUP_MOVE_TITLE = 14015;
		public const int EQUIP_TEMPLATE_POPUP_MOVE_MSG = 14016;
		public const int EQUIP_TEMPLATE_POPUP_DELETE_TITLE = 14017;
		public const int EQUIP_TEMPLATE_POPUP_DELETE_MSG = 14018;
		public const int EQUIP_TEMPLATE_EMPTY_LIST = 14019;
		public const int EQUIP_TEMPLATE_POPUP_NOTICE_TITLE = 14020;
		public const int EQUIP_TEMPLATE_POPUP_NOTICE_MSG_LOST = 14021;
		public const int EQUIP_TEMPLATE_POPUP_NOTICE_MSG_OTHER = 14022;
		public const int EQUIP_TEMPLATE_POPUP_NOTICE_MSG_REMOVE = 14023;
		public const int EQUIP_TEMPLATE_POPUP_NEW_NAME = 14024;
		public const int EQUIP_TEMPLATE_CONFIRM_CONFLICT_TITLE = 14025;
		public const int EQUIP_TEMPLATE_CONFIRM_CONFLICT_MSG = 14026;
		public const int EQUIP_TEMPLATE_CONFIRM_LOST_TITLE = 14027;
		public const int EQUIP_TEMPLATE_CONFIRM_LOST_MSG = 14028;
		/// <summary>
		/// The template part kinds go main, sub, avatar, sub slot (14029 to 14032), followed by the
		/// list entry at 14033.
		/// </summary>
		public const int EQUIP_TEMPLATE_PARTS_MAIN_EQUIP = 14029;
		public const int EQUIP_TEMPLATE_PARTS_SUB_EQUIP = 14030;
		public const int EQUIP_TEMPLATE_PARTS_AVATAR_EQUIP = 14031;
		public const int EQUIP_TEMPLATE_PARTS_SUB_SLOT = 14032;
		public const int EQUIP_TEMPLATE_PARTS_LIST = 14033;
		public const int EQUIP_TEMPLATE_CONFIRM_UNSET_TITLE = 14034;
		public const int EQUIP_TEMPLATE_CONFIRM_UNSET_MESSAGE = 14035;
		public const int EQUIP_TEMPLATE_CONFIRM_UNSET_MAIN_WEAPON_MESSAGE = 14036;
		/// <summary>
		/// These are the highest values in the class, 15001 and 15002.
		/// </summary>
		public const int STATUS_MENU_POPUP_DISABLE_CONTROL_TITLE = 15001;
		public const int STATUS_MENU_POPUP_DISABLE_CONTROL_MESSAGE = 15002;
	}
}
