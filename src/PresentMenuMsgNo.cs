/*
 * Message IDs for the present menu. The root title and alert popups take 1 to 5, and the list
 * entries take blocks of hundreds from 1001. Each list block holds one entry for presents and one
 * for wrappers, in that order.
 */
namespace Briletro
{
	public static class PresentMenuMsgNo
	{
		public const int PRESENT_MENU_MSG_ROOT_TITLE = 1;

		public const int PRESENT_MENU_MSG_ALERT_USE_WRAPPER_TITLE = 2;
		public const int PRESENT_MENU_MSG_ALERT_USE_WRAPPER_MSG = 3;
		public const int PRESENT_MENU_MSG_ALERT_CONFIRM_PRESENT_TITLE = 4;
		public const int PRESENT_MENU_MSG_ALERT_CONFIRM_PRESENT_MSG = 5;
		
		/// <summary>
		/// The list titles (1001, 1002) and the empty texts (1201, 1202) use the same last digit: 1
		/// for presents and 2 for wrappers.
		/// </summary>
		public const int PRESENT_MENU_MSG_LIST_TITLE_PRESENT = 1001;
		public const int PRESENT_MENU_MSG_LIST_TITLE_WRAPPER = 1002;
		
		public const int PRESENT_MENU_MSG_LIST_BUTTON_PRESENT = 1101;
		
		public const int PRESENT_MENU_MSG_LIST_EMPTY_PRESENT = 1201;
		public const int PRESENT_MENU_MSG_LIST_EMPTY_WRAPPER = 1202;

		public const int PRESENT_MENU_MSG_LIST_SELECTED = 1401;
	}

}
