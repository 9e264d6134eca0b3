/*
 * Message IDs for the present box screen, grouped by hundreds and thousands: the root title at 1,
 * confirm popups at 10x, and item, close and time-limit texts at 20x. List titles, empty texts and
 * buttons use 1001, 1101, 12xx and 13xx.
 */
namespace Briletro
{
	public static class PresentBoxMsgNo
	{
		public const int PRESENT_BOX_MENU_MSG_ROOT_TITLE = 1;
		
		/// <summary>
		/// The all-get confirm popup gives its title 101 and its content 102, but the select-get
		/// popup reverses that order, with content at 103 and title at 104.
		/// </summary>
		public const int PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_TITLE = 101;
		public const int PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_CONTENT = 102;
		public const int PRESENT_BOX_MENU_MSG_SELECTGET_CONFIRM_POPUP_CONTENT = 103;
		public const int PRESENT_BOX_MENU_MSG_SELECTGET_CONFIRM_POPUP_TITLE = 104;

		public const int PRESENT_BOX_MENU_MSG_FAILED_GET_ITEM = 201;
		public const int PRESENT_BOX_MENU_MSG_CLOSE = 202;
		/// <summary>
		/// The reward time text at 203 is followed by limit texts at 204 to 207 that run from no
		/// limit down through day, hour and minute.
		/// </summary>
		public const int PRESENT_BOX_MENU_MSG_REWARD_TIME = 203;
		public const int PRESENT_BOX_MENU_MSG_NO_LIMIT = 204;
		public const int PRESENT_BOX_MENU_MSG_DAY_LIMIT = 205;
		public const int PRESENT_BOX_MENU_MSG_HOUR_LIMIT = 206;
		public const int PRESENT_BOX_MENU_MSG_MINUTE_LIMIT = 207;
		
		public const int PRESENT_BOX_MENU_MSG_PRESENT_LIST_TITLE = 1001;
		
		public const int PRESENT_BOX_MENU_MSG_PRESENT_LIST_EMPTY = 1101;
		
		/// <summary>
		/// Each list button for receiving items has its own ID, apart from the single-present get
		/// button at 1301 and the select and deselect toggles at 1302 and 1303.
		/// </summary>
		public const int PRESENT_BOX_MENU_MSG_PRESENT_LIST_BUTTON_ALLGET = 1201;
		public const int PRESENT_BOX_MENU_MSG_PRESENT_LIST_BUTTON_GET = 1202;
		
		public const int PRESENT_BOX_MENU_MSG_PRESENT_BUTTON_GET = 1301;
		public const int PRESENT_BOX_MENU_MSG_SELECT = 1302;
		public const int PRESENT_BOX_MENU_MSG_DESELECT = 1303;
		
	}

}
