/*
 * Integer message numbers for the market menu, grouped by range. Side-menu labels start at 1,
 * trade-in texts at 101, list and button texts at 1001, sort labels at 2003, error and alert texts
 * at 3001, and NPC dialogue at 10001. Each range leaves space below the next one, so a new text
 * can be added to its own group without colliding with another group.
 */
namespace Briletro
{
	public static class MarketMenuMsgNo
	{
		public const int MARKET_MENU_MSG_ROOT_TITLE = 1;

		/// <summary>
		/// Side-menu category labels run from 2 to 14, right after the root title at 1.
		/// </summary>
		public const int MARKET_MENU_MSG_SIDE_MENU_TRADEIN = 2;
		public const int MARKET_MENU_MSG_SIDE_MENU_EXHIBIT = 3;
		public const int MARKET_MENU_MSG_SIDE_MENU_BUY = 4;
		public const int MARKET_MENU_MSG_SIDE_MENU_USE_ITEM = 5;
		public const int MARKET_MENU_MSG_SIDE_MENU_WEAPON = 6;
		public const int MARKET_MENU_MSG_SIDE_MENU_ARMOR = 7;
		public const int MARKET_MENU_MSG_SIDE_MENU_ALCHEMY = 8;
		public const int MARKET_MENU_MSG_SIDE_MENU_ALL_ITEM = 9;
		public const int MARKET_MENU_MSG_SIDE_MENU_HOUSING = 10;
		public const int MARKET_MENU_MSG_SIDE_MENU_USE_ITEM_2 = 11;
		public const int MARKET_MENU_MSG_SIDE_MENU_BUILDUP_MATERIAL = 12;
		public const int MARKET_MENU_MSG_SIDE_MENU_EQUIP_SLOT_CORE = 13;
		public const int MARKET_MENU_MSG_SIDE_MENU_EQUIP_SLOT_EXPAND_TOOL = 14;
		
		/// <summary>
		/// Trade-in texts: a title, one entry for each currency at 102 to 104, a decide label, and
		/// a title and text pair for rare items.
		/// </summary>
		public const int MARKET_MENU_MSG_ALERT_TRADEIN_TITLE = 101;
		public const int MARKET_MENU_MSG_ALERT_TRADEIN_ZELL = 102;
		public const int MARKET_MENU_MSG_ALERT_TRADEIN_KARI_GOLD = 103;
		public const int MARKET_MENU_MSG_ALERT_TRADEIN_GEM = 104;
		public const int MARKET_MENU_MSG_TRADEIN_DECIDE = 105;
		public const int MARKET_MENU_MSG_ALERT_TRADEIN_RAREITEM_TITLE = 106;
		public const int MARKET_MENU_MSG_ALERT_TRADEIN_RAREITEM_TEXT = 107;

		/// <summary>
		/// List, exhibit and button texts form one unbroken run from 1001 to 1024.
		/// </summary>
		public const int MARKET_MENU_SLOT_LIST_TITLE = 1001;
		public const int MARKET_MENU_STACK = 1002;
		public const int MARKET_MENU_EXHIBIT_REMAINING_TIME_HOUR = 1003;
		public const int MARKET_MENU_EXHIBIT_REMAINING_TIME_MINUTE = 1004;
		public const int MARKET_MENU_EXHIBIT_END = 1005;
		public const int MARKET_MENU_EXHIBIT_SOLD = 1006;
		public const int MARKET_MENU_EXHIBIT_EMPTY = 1007;
		public const int MARKET_MENU_EXHIBIT_EXHIBIT = 1008;
		public const int MARKET_MENU_EXHIBIT_CANCEL = 1009;
		public const int MARKET_MENU_EXHIBIT_RECEIVE = 1010;
		public const int MARKET_MENU_EXHIBIT_BUY = 1011;
		public const int MARKET_MENU_ITEM_NAME_TITLE = 1012;
		public const int MARKET_MENU_ITEM_NAME_SELECT = 1013;
		public const int MARKET_MENU_ITEM_LIST_TITLE = 1014;
		public const int MARKET_MENU_ITEM_LIST_PREV = 1015;
		public const int MARKET_MENU_ITEM_LIST_NEXT = 1016;
		public const int MARKET_MENU_BUTTON_EXHIBIT = 1017;
		public const int MARKET_MENU_BUTTON_TRADEIN = 1018;
		public const int MARKET_MENU_BUTTON_USE = 1019;
		public const int MARKET_MENU_EXHIBIT_EDIT_CONTENT = 1020;
		public const int MARKET_MENU_EXHIBIT_EDIT_CONTENT_UNKNOWN = 1021;
		public const int MARKET_MENU_GO_BUY_GO_BUY = 1022;
		public const int MARKET_MENU_ITEM_LIST_EMPTY = 1023;
		public const int MARKET_MENU_ITEM_NAME_LIST_EMPTY = 1024;

		/// <summary>
		/// Sort labels line up with MarketItemSortType: each one equals 2003 plus the enum value,
		/// so PriceAsc (2) is 2005.
		/// </summary>
		public const int MARKET_MENU_SORT_EXHIBIT_TIME_ASC = 2003;
		public const int MARKET_MENU_SORT_EXHIBIT_TIME_DESC = 2004;
		public const int MARKET_MENU_SORT_PRICE_ASC = 2005;
		public const int MARKET_MENU_SORT_PRICE_DESC = 2006;
		public const int MARKET_MENU_SORT_STACK_ASC = 2007;
		public const int MARKET_MENU_SORT_STACK_DESC = 2008;

		/// <summary>
		/// Errors come as title and content pairs, with the title on the odd number, for example
		/// 3005 and 3006; the zero-price, kari-gold and equip-slot-core pairs follow the same
		/// pattern up to 3018.
		/// </summary>
		public const int MARKET_MENU_ERROR_TITLE_1 = 3001;
		public const int MARKET_MENU_ERROR_CONTENT_1 = 3002;
		public const int MARKET_MENU_ERROR_TITLE_2 = 3003;
		public const int MARKET_MENU_ERROR_CONTENT_2 = 3004;
		public const int MARKET_MENU_ERROR_TITLE_3 = 3005;
		public const int MARKET_MENU_ERROR_CONTENT_3 = 3006;
		public const int MARKET_MENU_ERROR_TITLE_4 = 3007;
		public const int MARKET_MENU_ERROR_CONTENT_4 = 3008;
		public const int MARKET_MENU_ERROR_TITLE_5 = 3009;
		public const int MARKET_MENU_ERROR_CONTENT_5 = 3010;
		public const int MARKET_MENU_ERROR_TITLE_6 = 3011;
		public const int MARKET_MENU_ERROR_CONTENT_6 = 3012;
		public const int MARKET_MENU__ALERT_ZERO_PRICE_TITLE = 3013;
		public const int MARKET_MENU_ALERT_ZERO_PRICE_CONTENT = 3014;
		public const int MARKET_MENU_ALERT_KARI_GOLD_TITLE = 3015;
		public const int MARKET_MENU_ALERT_KARI_GOLD_CONTENT = 3016;
		public const int MARKET_MENU_ERROR_TITLE_EQUIP_SLOT_CORE = 3017;
		public const int MARKET_MENU_ERROR_CONTENT_EQUIP_SLOT_CORE = 3018;

		/// <summary>
		/// NPC dialogue numbers from 10001 run in sequence, and marketplace B and C sit at 10013
		/// and 10014, separate from A.
		/// </summary>
		public const int MARKET_MENU_MARKET_PLACE_A = 10001;
		public const int MARKET_MENU_NPC_MODE_SELECT = 10002;
		public const int MARKET_MENU_NPC_EXHIBIT_SLOT = 10003;
		public const int MARKET_MENU_NPC_EXHIBIT_ITEM = 10004;
		public const int MARKET_MENU_NPC_TRADEIN = 10005;
		public const int MARKET_MENU_NPC_BUY_CATEGORY_A = 10006;
		public const int MARKET_MENU_NPC_BUY_CATEGORY_B = 10007;
		public const int MARKET_MENU_NPC_BUY_ITEMNAME = 10008;
		public const int MARKET_MENU_NPC_BUY_ITEM = 10009;
		public const int MARKET_MENU_NPC_AFTER_EXHIBIT = 10010;
		public const int MARKET_MENU_NPC_AFTER_TRADEIN = 10011;
		public const int MARKET_MENU_NPC_AFTER_BUY = 10012;
		public const int MARKET_MENU_MARKET_PLACE_B = 10013;
		public const int MARKET_MENU_MARKET_PLACE_C = 10014;
	}
}
