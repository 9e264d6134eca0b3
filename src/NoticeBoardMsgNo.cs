/*
 * Message numbers for the notice board and ranking screens, which share one number space.
 * Notice-board texts use 1 to 8 and ranking texts use 11 to 34, so any new number has to stay out
 * of both ranges to remain distinct.
 */
namespace Briletro
{
	public static class NoticeBoardMsgNo
	{
		public const int NOTICE_BOARD_MSG_NAME = 1;
		public const int NOTICE_BOARD_MSG_WRITE_TITLE = 2;
		public const int NOTICE_BOARD_MSG_WRITE_NAME_QUESTION = 3;
		public const int NOTICE_BOARD_MSG_GET_LOG_FAIL_TITLE = 4;
		public const int NOTICE_BOARD_MSG_GET_LOG_FAIL_MSG = 5;
		public const int NOTICE_BOARD_MSG_WRITE_FAIL_TITLE = 6;
		public const int NOTICE_BOARD_MSG_REMAIN_PAST_MSG = 7;
		public const int NOTICE_BOARD_MSG_WRITE_FAIL_MSG = 8;

		/// <summary>
		/// Ranking numbers begin at 11, which leaves 9 and 10 unassigned.
		/// </summary>
		public const int RANKING_MSG_API_REQUEST_FAILED = 11;
		public const int RANKING_MSG_API_UPDATE_MSG = 12;

		public const int RANKING_MSG_UPDATE_EXPLANATION = 13;

		public const int RANKING_MSG_TITLE_LEFT_MSG = 14;
		public const int RANKING_MSG_TITLE_MIDDLE_MSG = 15;
		public const int RANKING_MSG_TITLE_TIME_UPDATE_DEFAULT = 16;

		public const int RANKING_MSG_NO_DATA_MSG = 17;

		public const int RANKING_MSG_POINT_TOP_BUTTON_MSG = 18;
		public const int RANKING_MSG_MY_RANK_BUTTON_MSG = 19;

		/// <summary>
		/// Update-timing labels for hourly, daily, weekly and every-N-minutes schedules use 20 to
		/// 23.
		/// </summary>
		public const int RANKING_MSG_EVERY_HOUR_TIMING_MSG = 20;
		public const int RANKING_MSG_EVERY_DAY_TIMING_MSG = 21;
		public const int RANKING_MSG_EVERY_WEEK_TIMING_MSG = 22;
		public const int RANKING_MSG_EVERY_SPECIFIC_MINUITES_TIMING_MSG = 23;

		public const int RANKING_MSG_CANNOT_FIND_ANYBODY_IN_CATEGORY_MSG = 24;
		public const int RANKING_MSG_OUT_OF_SERVICE_IN_CATEGORY_MSG = 25;
		public const int RANKING_MSG_SERVICE_INTERVAL_IN_CATEGORY_MSG = 26;
		public const int RANKING_MSG_SERVICE_ALREADY_CLOSED_IN_CATEGORY_MSG = 27;

		public const int RANKING_MSG_SERVICE_ALREADY_CLOSED_MSG = 28;

		/// <summary>
		/// Rank-change labels: 29 for a rank out of range, then 30 for equal, 31 for minus and 32
		/// for plus.
		/// </summary>
		public const int RANKING_MSG_RANK_OUT_OF_RANGE = 29;
		public const int RANKING_MSG_DIFF_RANK_EQUAL = 30;
		public const int RANKING_MSG_DIFF_RANK_MINUS = 31;
		public const int RANKING_MSG_DIFF_RANK_PLUS = 32;

		public const int RANKING_MSG_USER_ID = 33;
		public const int RANKING_MSG_INVALID_POINT = 34;
	}
}
