/*
 * Message numbers for the mining menu. The run from 2 to 14 has no constant for 1, 3 or 6, so a
 * new number cannot be worked out from its position in the list.
 */
namespace Briletro
{
	public static class MiningMenuMsgNo 
	{
		public const int MINING_TOOL = 2;
		public const int MINING_NOT_HAVE_TITLE = 4;
		public const int MINING_NOT_HAVE_MSG = 5;
		public const int MINING_CONTINUE_TITLE = 7;
		public const int MINING_CONTINUE_MSG = 8;
		public const int MINING_CONFIRM_TITLE = 9;
		public const int MINING_CONFIRM_MSG = 10;
		public const int MINING_SELECT_TOOL_ERROR_MSG = 11;
		public const int MINING_ERROR_BAG_IS_FULL = 12;
		public const int MINING_ERROR_UNKNOWN = 13;
		public const int MINING_FAILED_MSG = 14;
	}
}
