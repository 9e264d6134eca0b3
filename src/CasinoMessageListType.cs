// Message numbers of casino.msg shared by the casino games (exit button, exit popup, medal alerts).
namespace Briletro
{
	// EXIT, MSG_EXIT_CONFIRM, NOT_ENOUGH_MEDAL_*, BET_COST_OVER_* and HAVE_MEDAL_LIMIT_OVER_* are the numbers
	// RouletteGame uses for the same texts; nothing fixes the others: numbered from 13 in the order
	// BlackjackGame first uses them.
	public enum CasinoMessageListType
	{
		EXIT = 1,
		MSG_EXIT_CONFIRM = 2,
		NOT_ENOUGH_MEDAL_TITLE = 6,
		NOT_ENOUGH_MEDAL_MESSAGE = 7,
		BET_COST_OVER_TITLE = 9,
		BET_COST_OVER_MESSAGE = 10,
		HAVE_MEDAL_LIMIT_OVER_TITLE = 11,
		HAVE_MEDAL_LIMIT_OVER_MESSAGE = 12,
		MSG_EXIT_CONFIRM_DETAIL = 13,
		ERROR_ALERT_TITLE,
		ERROR_ALERT_MESSAGE,
		NO_MEDAL_TITLE,
		NO_MEDAL_MESSAGE,
		ALL_MEDAL_LOST_MESSAGE,
	}
}
