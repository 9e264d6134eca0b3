/*
 * Collects int constants for shop, gacha, exchange, gem shop and course shop messages, errors and
 * confirmations. Values run from 1 to 127, each one larger than the one before, so no two names
 * share a value and a new entry can take 128 without clashing. Because they are const, each value
 * is copied into the code that uses it at compile time, so renumbering one means rebuilding every
 * user.
 */
namespace Briletro
{
	public static class ShopMsgNo
	{
		/// <summary>
		/// Values are not grouped by kind: gacha, shop, info and error entries interleave in list
		/// order, so a range test such as value &gt;= 24 does not pick out only errors.
		/// </summary>
		public const int GACHA_OK = 1;
		public const int GACHA_BUY = 2;
		public const int GACHA_CONFIRM = 3;
		/// <summary>
		/// The category constants are 4 to 7 plus SHOP_CATEGORY_COURSE_SHOP at 116, so the
		/// categories do not form one contiguous range.
		/// </summary>
		public const int SHOP_CATEGORY_GACHA = 4;
		public const int SHOP_CATEGORY_SHOP = 5;
		public const int SHOP_CATEGORY_CHANGE = 6;
		public const int SHOP_CATEGORY_GEM_SHOP = 7;
		public const int SHOP_SHOP_CONFIRM = 8;
		public const int SHOP_CHANGE_CONFIRM = 9;
		public const int SHOP_GEM_SHOP_CONFIRM = 10;
		public const int SHOP_ALERT_FAILED_GOODSLIST = 11;
		public const int SHOP_ALERT_FAILED_GACHALIST = 12;
		public const int SHOP_ALERT_FAILED_CHANGE = 13;
		public const int SHOP_ALERT_FAILED_SHOP = 14;
		public const int SHOP_ALERT_FAILED_GACHA = 15;
		public const int SHOP_ALERT_FAILED_GEM_SHOP = 16;
		public const int SHOP_INFO_SUCCESSED_GACHA = 17;
		public const int SHOP_INFO_SUCCESSED_SHOP = 18;
		public const int SHOP_INFO_SUCCESSED_CHANGE = 19;
		public const int SHOP_INFO_SUCCESSED_GEM_SHOP = 20;
		public const int SHOP_STORE_PRICE = 21;
		public const int SHOP_ERROR_STORE_NOT_SUPPORT = 22;
		public const int SHOP_ERROR_SHOP_MAINTENANCE = 23;
		public const int SHOP_ERROR_GACHA_FAILED_UNKNOWN = 24;
		public const int SHOP_ERROR_GACHA_FAILED_NOT_ENOUGH_TICKET = 25;
		public const int SHOP_ERROR_GACHA_FAILED_BAG_IS_FULL = 26;
		public const int SHOP_ERROR_GACHA_FAILED_ACQUISITION_UPPER_LIMIT = 27;
		public const int SHOP_ALERT_GACHA_PRESENT_BOX = 28;
		public const int SHOP_ERROR_CHANGE_FAILED_UNKNOWN = 29;
		public const int SHOP_ERROR_CHANGE_FAILED_NOT_ENOUGH_KARIGOLD = 30;
		public const int SHOP_ERROR_CHANGE_FAILED_COMPOSE_QUOTA_MAX = 31;
		public const int SHOP_ERROR_CHANGE_FAILED_BAG_IS_FULL = 32;
		public const int SHOP_INFO_CHANGE_SUCCESS = 33;
		public const int SHOP_WEB_TERMS = 34;
		public const int SHOP_WEB_SPECIFIED_COMMERCIAL_TRANSACTIONS = 35;
		public const int SHOP_GACHA_TRADEIN = 36;
		public const int SHOP_ERROR_TRADEIN_FAILED = 37;
		public const int SHOP_CHANGE_CONFIRM_LIKE = 38;
		public const int SHOP_SELECT_CONVERT = 39;
		public const int SHOP_ALERT_CONVERT = 40;
		public const int GEM_SHOP_CONFIRM_EX = 41;
		public const int SHOP_ERROR_CHANGE_FAILED_NOT_ENOUGH_LIKE_POINT = 42;
		public const int GACHA_STEP = 43;
		public const int GACHA_TICKET = 44;
		public const int GACHA_NUM = 45;
		public const int GACHA_SET = 46;
		public const int SHOP_DISABLE_UNKNOWN_ITEM = 47;
		public const int SHOP_DISABLE_PURCHASED = 48;
		public const int SHOP_DISABLE_SOLDOUT = 49;
		public const int SHOP_SELECT_GO_GEMSHOP = 50;
		public const int SHOP_INFO_EXPAND_BOND = 51;
		public const int SHOP_INFO_EXPAND_COMPOSE = 52;
		public const int SHOP_INFO_EXPAND_BAG = 53;
		public const int SHOP_ERROR_EXPAND_BOND_LIMIT = 54;
		public const int SHOP_ERROR_EXPAND_COMPOSE_LIMIT = 55;
		public const int SHOP_ERROR_EXPAND_BAG_LIMIT = 56;
		public const int SHOP_SELECT_USE_GACHATICKET = 57;
		public const int SHOP_ERROR_TITLE_BOND_LIMIT = 58;
		public const int SHOP_ERROR_TITLE_COMPOSE_LIMIT = 59;
		public const int SHOP_INFO_BUY_SUCCESS_PARTIAL = 60;
		public const int SHOP_INFO_SYNCHRONIZE = 61;
		public const int SHOP_INFO_EXPAND_GUIDE = 62;
		public const int SHOP_ALERT_ACQUISITIONUPPER_LIMIT = 63;
		public const int SHOP_ALERT_NO_RESPONSE = 64;
		public const int SHOP_ALERT_IMPOSSIBLE_TO_ACQUIRE = 65;
		public const int SHOP_BACK_BUTTON_MSG = 66;
		public const int SHOP_GACHA_AGAIN_WITH_SINGULAR_MSG = 67;
		public const int SHOP_GACHA_AGAIN_WITH_MULTIPLE_MSG = 68;
		public const int SHOP_ALERT_CHECK_OVER_TWENTY_MSG = 69;
		public const int SHOP_ALERT_CHECK_UNDER_TWENTY_MSG = 70;
		/// <summary>
		/// Age-check entries run from 69 to 78 without a break, with titles and scripts in pairs of
		/// consecutive values.
		/// </summary>
		public const int SHOP_ALERT_CHECK_AGE_TITLE_MSG = 71;
		public const int SHOP_ALERT_CHECK_AGE_SCRIPT_MSG = 72;
		public const int SHOP_ALERT_CHECK_AGE_CONFIRMATION_TITLE_MSG = 73;
		public const int SHOP_ALERT_CHECK_AGE_CONFIRMATION_SCRIPT_MSG = 74;
		public const int SHOP_ALERT_CHECK_AGE_PARENT_AGREEMENT_TITLE_MSG = 75;
		public const int SHOP_ALERT_CHECK_AGE_PARENT_AGREEMENT_SCRIPT_MSG = 76;
		public const int SHOP_ALERT_CHECK_AGE_YES_MSG = 77;
		public const int SHOP_ALERT_CHECK_AGE_NO_MSG = 78;
		public const int SHOP_GACHA_CONFIRMATION_TITLE_MSG = 79;
		public const int SHOP_GACHA_AGAIN_WITH_SINGULAR_REMAIN_OF_TICKETS_MSG = 80;
		public const int SHOP_EXTEND_CAPACITY_OF_BAG_MSG = 81;
		public const int SHOP_EXTEND_CAPACITY_OF_BOND_MSG = 82;
		public const int SHOP_EXTEND_CAPACITY_OF_COMPOSE_MSG = 83;
		public const int SHOP_DIALOG_BEFORE_AFTER_VALUE_MSG = 84;
		public const int SHOP_DIALOG_LACK_OF_VALUE_MSG = 85;
		public const int SHOP_GACHA_FIRST_TIME_FREE = 86;
		/// <summary>
		/// Gacha failure reasons are split across 24–27, 87–92 and 124–125, so code that handles
		/// all of them has to list each value rather than test one range.
		/// </summary>
		public const int SHOP_ERROR_GACHA_FAILED_BUSY = 87;
		public const int SHOP_ERROR_GACHA_FAILED_EXCEEDED_REVOLVING = 88;
		public const int SHOP_ERROR_GACHA_FAILED_FIELD_LEAVING = 89;
		public const int SHOP_ERROR_GACHA_FAILED_FREE_RESTRICTION = 90;
		public const int SHOP_ERROR_GACHA_FAILED_INVALID_DISCOUNTID = 91;
		public const int SHOP_ERROR_GACHA_FAILD_NOT_ENOUGH_FREE = 92;
		public const int SHOP_TITLE_PREVIEW_AVATAR = 93;
		public const int SHOP_TITLE_CHANGE_ITEM = 94;
		public const int SHOP_CHANGE_COST = 95;
		public const int SHOP_ERROR_INVALID_ITEM_DATA = 96;
		public const int SHOP_GACHA_LIMITED = 97;
		public const int SHOP_FREE_DAY = 98;
		public const int SHOP_SOLDOUT = 99;
		/// <summary>
		/// Warehouse capacity entries sit at 100–103, apart from the bag, bond and compose
		/// expansion entries at 51–56 and 81–83. The warehouse limit has separate title and message
		/// values, where bond and compose use 54/58 and 55/59.
		/// </summary>
		public const int SHOP_EXTEND_CAPACITY_OF_WAREHOUSE_MSG = 100;
		public const int SHOP_INFO_EXPAND_WAREHOUSE = 101;
		public const int SHOP_ERROR_EXPAND_WAREHOUSE_LIMIT_TITLE = 102;
		public const int SHOP_ERROR_EXPAND_WAREHOUSE_LIMIT_MESSAGE = 103;
		/// <summary>
		/// Values 104 to 109 pair gacha and shop confirmation variants: 104/105 paid, 106/107 both
		/// and 108/109 both lack, with gacha even and shop odd. The base forms are GACHA_CONFIRM at
		/// 3 and SHOP_SHOP_CONFIRM at 8.
		/// </summary>
		public const int GACHA_CONFIRM_PAID = 104;
		public const int SHOP_SHOP_CONFIRM_PAID = 105;
		public const int GACHA_CONFIRM_BOTH = 106;
		public const int SHOP_SHOP_CONFIRM_BOTH = 107;
		public const int GACHA_CONFIRM_BOTH_LACK = 108;
		public const int SHOP_SHOP_CONFIRM_BOTH_LACK = 109;
		public const int SHOP_LIMIT_TIME = 110;
		public const int SHOP_GEM_LOG = 111;
		public const int SHOP_CONFIRM_FREE_GACHA = 112;
		public const int SHOP_LEFT_TIME = 113;
		public const int SHOP_LEFT_DAY = 114;
		public const int SHOP_ERROR_CHANGE_FAILED_INVALID_PERIOD = 115;
		public const int SHOP_CATEGORY_COURSE_SHOP = 116;
		public const int SHOP_RESTORE = 117;
		public const int SHOP_SUBSCRIBED = 118;
		public const int SHOP_ALERT_FAILED_COURSE_SHOP = 119;
		public const int SHOP_INFO_SUBSCRIBED = 120;
		public const int SHOP_INFO_SUBSCRIBED_TITLE = 121;
		public const int SHOP_COURSE_BANNER_TITLE = 122;
		public const int SHOP_COURSE_SHOP_CONFIRM = 123;
		public const int SHOP_ERROR_GACHA_FAILED_OUT_OF_PERIOD = 124;
		public const int SHOP_ERROR_GACHA_FAILED_GET_END_ITEM = 125;
		public const int SHOP_GACHA_TOTAL_COUNT = 126;
		/// <summary>
		/// The multiple-ticket counterpart of value 80 sits at the end as 127, so the singular and
		/// multiple remain-of-tickets entries are not adjacent the way 67 and 68 are.
		/// </summary>
		public const int SHOP_GACHA_AGAIN_WITH_MULTIPLE_REMAIN_OF_TICKETS_MSG = 127;
	}
}
