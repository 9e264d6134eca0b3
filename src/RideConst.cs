/*
 * Holds ride-menu constants: a filter enum whose members run from 0 up to a Max count, integer
 * message numbers grouped by hundreds per screen area, and the seat control points Root and Hips.
 * Nothing here runs. The values matter only where other code compares or looks them up, so
 * renumbering any member changes what those lookups return.
 */
namespace Briletro
{
	public enum RideFilterType : int
	{
		/// <summary>
		/// None sits at -1 so that the real filters start at 0, and Having through RareRankLegend
		/// fill 0 to 6 with no gap.
		/// </summary>
		None = -1,
		Having = 0,
		NonHaving,
		RareRankNormal,
		RareRankRare,
		RareRankSuperRare,
		RareRankUltraRare,
		RareRankLegend,
		/// <summary>
		/// Max takes 7, the count of filters from Having to RareRankLegend, and is not itself a
		/// filter.
		/// </summary>
		Max
	}

	/// <summary>
	/// As const fields, these numbers are copied into every assembly that uses them at compile
	/// time, so changing one also requires rebuilding those assemblies.
	/// </summary>
	public static class RideMsgNo
	{
		public const int RIDE_MENU_SIDE_MENU_TITLE = 1;
		public const int RIDE_MENU_SIDE_MENU_RIDE = 2;
		public const int RIDE_MENU_SIDE_MENU_LIMITBREAK = 3;
		public const int RIDE_MENU_SIDE_MENU_SKIN = 4;

		/// <summary>
		/// Numbers 101 to 107 cover the ride list and 108 to 110 the skin list, so the 100 block
		/// holds both.
		/// </summary>
		public const int RIDE_MENU_RIDE_LIST_TITLE = 101;
		public const int RIDE_MENU_RIDE_LIST_EMPTY = 102;
		public const int RIDE_MENU_RIDE_LIST_LV = 103;
		public const int RIDE_MENU_RIDE_LIST_BUTTON_RIDE_ACTIVE = 104;
		public const int RIDE_MENU_RIDE_LIST_BUTTON_SELECT = 105;
		public const int RIDE_MENU_RIDE_LIST_BUTTON_CHANGE = 106;
		public const int RIDE_MENU_RIDE_LIST_BUTTON_OPEN = 107;

		public const int RIDE_MENU_SKIN_LIST_TITLE = 108;
		public const int RIDE_MENU_SKIN_LIST_EMPTY = 109;
		public const int RIDE_MENU_SKIN_LIST_BUTTON_SKIN_ACTIVE = 110;

		public const int RIDE_MENU_STATUS_RANK = 201;
		public const int RIDE_MENU_STATUS_LEVEL = 202;
		public const int RIDE_MENU_STATUS_MAX_LEVEL = 203;
		public const int RIDE_MENU_STATUS_EXP = 204;
		public const int RIDE_MENU_STATUS_NEED_EXP = 205;
		public const int RIDE_MENU_STATUS_ADD = 206;

		public const int RIDE_MENU_SKILL_LIST_TITLE = 301;

		/// <summary>
		/// The 300 block runs on from 301 to 312 across skills, materials, buttons, skin info and
		/// start/end, leaving no free number in between.
		/// </summary>
		public const int RIDE_MENU_MATERIAL_ZELL_NAME = 302;
		public const int RIDE_MENU_MATERIAL_ZELL_COST = 303;
		public const int RIDE_MENU_MATERIAL_ITEM_COST = 304;

		public const int RIDE_MENU_BUTTON_RIDE_OPEN = 305;
		public const int RIDE_MENU_BUTTON_LIMITBREAK = 306;
		public const int RIDE_MENU_BUTTON_SKIN_OPEN = 307;
		public const int RIDE_MENU_BUTTON_LACK_OF_MATERIALS = 308;

		public const int RIDE_MENU_SKIN_INFO_ACTIVE = 309;
		public const int RIDE_MENU_SKIN_INFO_OPENED = 310;

		public const int RIDE_BUTTON_START = 311;
		public const int RIDE_BUTTON_END = 312;

		public const int RIDE_MENU_FILTER_HAVING = 401;
		public const int RIDE_MENU_FILTER_NON_HAVING = 402;

		/// <summary>
		/// Popup and alert numbers run unbroken from 501 to 532 across ride open, limit break, skin
		/// open and harvest.
		/// </summary>
		public const int RIDE_POPUP_TITLE_RIDE_OPEN = 501;
		public const int RIDE_POPUP_CONFIRM_RIDE_OPEN = 502;
		public const int RIDE_POPUP_MESSAGE_RIDE_OPEN_DONE = 503;
		public const int RIDE_ALERT_MESSAGE_RIDE_OPEN_FAILED = 504;
		public const int RIDE_ALERT_MESSAGE_RIDE_CHANGE_FAILED = 505;
		public const int RIDE_ALERT_MESSAGE_RIDING_FAILED = 506;
		public const int RIDE_ALERT_MESSAGE_RIDE_NOT_OPENED = 507;
		public const int RIDE_ALERT_MESSAGE_LACK_OF_MATERIALS_FOR_RIDE_OPEN = 508;
		public const int RIDE_ALERT_MESSAGE_ALREADY_RIDE_OPENED = 509;
		public const int RIDE_ALERT_MESSAGE_RIDE_NOT_FOUND = 510;

		public const int RIDE_POPUP_TITLE_RIDE_LIMITBREAK = 511;
		public const int RIDE_POPUP_CONFIRM_LIMITBREAK_NO_ITEM = 512;
		public const int RIDE_POPUP_CONFIRM_LIMITBREAK = 513;
		public const int RIDE_POPUP_MESSAGE_LIMITBREAK_DONE = 514;
		public const int RIDE_ALERT_MESSAGE_LIMITBREAK_FAILED = 515;
		public const int RIDE_ALERT_MESSAGE_LACK_OF_MATERIALS_FOR_LIMITBREAK=516;
		public const int RIDE_ALERT_MESSAGE_ALREADY_MAX_LIMITBREAK = 517;

		public const int RIDE_POPUP_TITLE_RIDE_SKIN_OPEN = 518;
		public const int RIDE_POPUP_CONFIRM_SKIN_OPEN = 519;
		public const int RIDE_POPUP_MESSAGE_SKIN_OPEN_DONE = 520;
		public const int RIDE_ALERT_MESSAGE_SKIN_OPEN_FAILED = 521;
		public const int RIDE_ALERT_MESSAGE_LACK_OF_MATERIALS_FOR_SKIN_OPEN = 522;
		public const int RIDE_ALERT_MESSAGE_ALREADY_SKIN_OPENED = 523;
		public const int RIDE_ALERT_MESSAGE_SKIN_NOT_FOUND = 524;
		public const int RIDE_ALERT_MESSAGE_SKIN_CHANGE_FAILED = 525;
		public const int RIDE_ALERT_MESSAGE_SKIN_NOT_OPENED = 526;

		public const int RIDE_POPUP_TITLE_HARVEST = 527;
		public const int RIDE_ALERT_MESSAGE_HARVEST_FAILED = 528;
		public const int RIDE_ALERT_MESSAGE_HARVEST_TIME_LIMIT = 529;
		public const int RIDE_ALERT_MESSAGE_LACK_OF_ITEMS_FOR_HARVEST = 530;
		public const int RIDE_ALERT_MESSAGE_BAG_IF_FULL = 531;
		public const int RIDE_ALERT_MESSAGE_RIDING_NOT_ALLOWED = 532;

		/// <summary>
		/// Log numbers start at 10001, well apart from the menu blocks below 1000.
		/// </summary>
		public const int RIDE_LOG_LEVE_UP = 10001;
		public const int RIDE_LOG_SKILL_LEARNING = 10002;
	}
	
	/// <summary>
	/// Root is 0 and Hips 1, by declaration order.
	/// </summary>
	public enum RideSeatControlPoint
	{
		Root = 0,
		Hips
	}
}
