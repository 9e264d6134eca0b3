/*
 * Numeric message IDs for the party screens, in three blocks: the party menu from 1, invites from
 * 1001 and joins from 2001. Giving each block its own thousand keeps the IDs from colliding.
 * Inside a block most alerts come as a title on an odd number and its content on the next even
 * number, so content equals title plus one.
 */
namespace Briletro
{
	public static class PartyMenuMsgNo
	{
		/// <summary>
		/// The root and community titles start the party menu block at 1 and 2, followed by the
		/// member list entries from 3 to 8.
		/// </summary>
		public const int PARTY_MENU_MSG_ROOT_TITLE = 1;
		public const int PARTY_MENU_MSG_COMMUNITY_TITLE = 2;
		public const int PARTY_MENU_MSG_MEMBER_LIST_TITLE = 3;
		public const int PARTY_MENU_MSG_MEMBER_LIST_EMPTY = 4;
		public const int PARTY_MENU_MSG_MEMBER_LEAVE = 5;
		public const int PARTY_MENU_MSG_MEMBER_REMOVE = 6;
		public const int PARTY_MENU_MSG_MEMBER_USER_ID = 7;
		public const int PARTY_MENU_MSG_MEMBER_USER_EXPLANATION = 8;
		/// <summary>
		/// The leave flow runs from 9 to 18: a confirm pair, then one title and content pair for
		/// each outcome. Those outcomes are success, failure, missing party and busy, and they echo
		/// member names of PartyOperationResult.
		/// </summary>
		public const int PARTY_MENU_MSG_LEAVE_CONFIRM_TITLE = 9;
		public const int PARTY_MENU_MSG_LEAVE_CONFIRM_CONTENT = 10;
		public const int PARTY_MENU_MSG_LEAVE_SUCCESS_ALERT_TITLE = 11;
		public const int PARTY_MENU_MSG_LEAVE_SUCCESS_ALERT_CONTENT = 12;
		public const int PARTY_MENU_MSG_LEAVE_FAILED_ALERT_TITLE = 13;
		public const int PARTY_MENU_MSG_LEAVE_FAILED_ALERT_CONTENT = 14;
		public const int PARTY_MENU_MSG_LEAVE_NOT_FOUND_PARTY_ALERT_TITLE = 15;
		public const int PARTY_MENU_MSG_LEAVE_NOT_FOUND_PARTY_ALERT_CONTENT = 16;
		public const int PARTY_MENU_MSG_LEAVE_BUSY_ALERT_TITLE = 17;
		public const int PARTY_MENU_MSG_LEAVE_BUSY_ALERT_CONTENT = 18;
		/// <summary>
		/// The remove flow from 19 to 28 mirrors the leave flow one for one, shifted by ten, so
		/// REMOVE_BUSY_ALERT_TITLE is LEAVE_BUSY_ALERT_TITLE (17) plus 10, giving 27.
		/// </summary>
		public const int PARTY_MENU_MSG_REMOVE_CONFIRM_TITLE = 19;
		public const int PARTY_MENU_MSG_REMOVE_CONFIRM_CONTENT = 20;
		public const int PARTY_MENU_MSG_REMOVE_SUCCESS_ALERT_TITLE = 21;
		public const int PARTY_MENU_MSG_REMOVE_SUCCESS_ALERT_CONTENT = 22;
		public const int PARTY_MENU_MSG_REMOVE_FAILED_ALERT_TITLE = 23;
		public const int PARTY_MENU_MSG_REMOVE_FAILED_ALERT_CONTENT = 24;
		public const int PARTY_MENU_MSG_REMOVE_NOT_FOUND_PARTY_ALERT_TITLE = 25;
		public const int PARTY_MENU_MSG_REMOVE_NOT_FOUND_PARTY_ALERT_CONTENT = 26;
		public const int PARTY_MENU_MSG_REMOVE_BUSY_ALERT_TITLE = 27;
		public const int PARTY_MENU_MSG_REMOVE_BUSY_ALERT_CONTENT = 28;
		/// <summary>
		/// The invite block starts at 1001 and has no confirm pair, so its first pair is the
		/// success alert. It then adds pairs for a missing player, a full party, an already joined
		/// party and another player being invited.
		/// </summary>
		public const int PARTY_INVITE_MENU_MSG_SUCCESS_ALERT_TITLE = 1001;
		public const int PARTY_INVITE_MENU_MSG_SUCCESS_ALERT_CONTENT = 1002;
		public const int PARTY_INVITE_MENU_MSG_FAILED_ALERT_TITLE = 1003;
		public const int PARTY_INVITE_MENU_MSG_FAILED_ALERT_CONTENT = 1004;
		public const int PARTY_INVITE_MENU_MSG_NOT_FOUND_PLAYER_ALERT_TITLE = 1005;
		public const int PARTY_INVITE_MENU_MSG_NOT_FOUND_PLAYER_ALERT_CONTENT = 1006;
		public const int PARTY_INVITE_MENU_MSG_FULL_MEMBER_ALERT_TITLE = 1007;
		public const int PARTY_INVITE_MENU_MSG_FULL_MEMBER_ALERT_CONTENT = 1008;
		public const int PARTY_INVITE_MENU_MSG_ALREADY_JOIN_PARTY_ALERT_TITLE = 1009;
		public const int PARTY_INVITE_MENU_MSG_ALREADY_JOIN_PARTY_ALERT_CONTENT = 1010;
		public const int PARTY_INVITE_MENU_MSG_BUSY_ALERT_TITLE = 1011;
		public const int PARTY_INVITE_MENU_MSG_BUSY_ALERT_CONTENT = 1012;
		public const int PARTY_INVITE_MENU_MSG_INVITE_ANOTHER_PLAYER_ALERT_TITLE = 1013;
		public const int PARTY_INVITE_MENU_MSG_INVITE_ANOTHER_PLAYER_ALERT_CONTENT = 1014;
		/// <summary>
		/// The join block starts at 2001 with a confirm pair, then has outcome pairs up to a cancel
		/// alert at 2013 and 2014.
		/// </summary>
		public const int PARTY_JOIN_MENU_MSG_CONFIRM_TITLE = 2001;
		public const int PARTY_JOIN_MENU_MSG_CONFIRM_CONTENT = 2002;
		public const int PARTY_JOIN_MENU_MSG_SUCCESS_ALERT_TITLE = 2003;
		public const int PARTY_JOIN_MENU_MSG_SUCCESS_ALERT_CONTENT = 2004;
		public const int PARTY_JOIN_MENU_MSG_FAILED_ALERT_TITLE = 2005;
		public const int PARTY_JOIN_MENU_MSG_FAILED_ALERT_CONTENT = 2006;
		public const int PARTY_JOIN_MENU_MSG_FULL_MEMBER_ALERT_TITLE = 2007;
		public const int PARTY_JOIN_MENU_MSG_FULL_MEMBER_ALERT_CONTENT = 2008;
		public const int PARTY_JOIN_MENU_MSG_ALREADY_JOIN_PARTY_ALERT_TITLE = 2009;
		public const int PARTY_JOIN_MENU_MSG_ALREADY_JOIN_PARTY_ALERT_CONTENT = 2010;
		public const int PARTY_JOIN_MENU_MSG_BUSY_ALERT_TITLE = 2011;
		public const int PARTY_JOIN_MENU_MSG_BUSY_ALERT_CONTENT = 2012;
		public const int PARTY_JOIN_MENU_MSG_CANCEL_ALERT_TITLE = 2013;
		public const int PARTY_JOIN_MENU_MSG_CANCEL_ALERT_CONTENT = 2014;
	}
}
