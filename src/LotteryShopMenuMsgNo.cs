/*
 * Integer message numbers for the lottery shop menu, grouped by hundreds. General and exchange
 * texts run from 1 to 17, ticket texts start at 101, lineup texts at 201, rank names at 301,
 * digit-match names at 501 and ticket sort labels at 701. The file also holds the ticket sort enum
 * that those sort labels follow.
 */
namespace Briletro
{
	public static class LotteryShopMenuMsgNo
	{
	    public const int LOTTERY_SHOP_MENU_MSG_ROOT_TITLE = 1;
		public const int LOTTERY_SHOP_MENU_MSG_LOTTERY_SHOP_TITLE = 2;
		public const int LOTTERY_SHOP_MENU_MSG_LOTTERY_LIST_TITLE = 3;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_PERIOD = 4;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_COUNT = 5;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_CONFIRM_TITLE = 6;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_SUCCESS_ALERT_TITLE = 7;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_SUCCESS_ALERT_CONTENT = 8;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_FAILURE_ALERT_TITLE = 9;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_FAILURE_ALERT_CONTENT = 10;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_NOT_FOUND_LOTTERY_ID_ALERT_TITLE = 11;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_NOT_FOUND_LOTTERY_ID_ALERT_CONTENT = 12;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_HAVE_NOT_COST_ALERT_TITLE = 13;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_HAVE_NOT_COST_ALERT_CONTENT = 14;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_GET_LOTTERY_NUMBER_ALERT_TITLE = 15;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_GET_LOTTERY_NUMBER_ALERT_CONTENT = 16;
		public const int LOTTERY_SHOP_MENU_MSG_EXCHANGE_COST_ZELL = 17;

		public const int LOTTERY_SHOP_MENU_MSG_TICKET_TITLE = 101;
		public const int LOTTERY_SHOP_MENU_MSG_TICKET_EMPTY = 102;
		public const int LOTTERY_SHOP_MENU_MSG_TICKET_PURCHASE_TIME = 103;

		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_TITLE = 201;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_CONTENT = 202;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_EMPTY = 203;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_ITEM_NAME_AND_STACK = 204;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_AND_DIGIT = 205;

		/// <summary>
		/// Rank numbers are 300 plus the rank, so the third rank is 303; the participation award is
		/// outside that pattern at 401.
		/// </summary>
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_FIRST = 301;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_SECOND = 302;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_THIRD = 303;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_FOURTH = 304;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_FIFTH = 305;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_SIXTH = 306;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_SEVENTH = 307;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_EIGHTH = 308;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_PARTICIPATION_AWARD = 401;

		/// <summary>
		/// Digit numbers are 500 plus the digit number, so DIGIT_FIVE is 505; the no-match text is
		/// separate at 601.
		/// </summary>
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_ONE = 501;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_TWO = 502;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_THREE = 503;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_FOUR = 504;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_FIVE = 505;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_SIX = 506;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_SEVEN = 507;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_EIGHT = 508;
		public const int LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_NOT_MATCH = 601;

		/// <summary>
		/// These four line up with LotteryShopTicketSortType: each one equals 701 plus the enum
		/// value, so TicketNumberAsc (2) corresponds to 703.
		/// </summary>
		public const int LOTTERY_SHOP_MENU_MSG_TICKET_PURCHASE_TIME_ASC = 701;
		public const int LOTTERY_SHOP_MENU_MSG_TICKET_PURCHASE_TIME_DESC = 702;
		public const int LOTTERY_SHOP_MENU_MSG_TICKET_NUMBER_ASC = 703;
		public const int LOTTERY_SHOP_MENU_MSG_TICKET_NUMBER_DESC = 704;
	}

	/// <summary>
	/// Ticket list sort orders. None is -1, so the real orders run from 0 to 3, and Max equals 4,
	/// which is their count.
	/// </summary>
	public enum LotteryShopTicketSortType
	{
		None = -1,
		TicketPurchaseTimeAsc,
		TicketPurchaseTimeDesc,
		TicketNumberAsc,
		TicketNumberDesc,
		Max
	}
}
