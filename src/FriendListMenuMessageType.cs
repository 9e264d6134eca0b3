/*
 * Maps each friend-list side-menu item to the message number that gives its label.
 */
namespace Briletro
{
	/// <summary>
	/// フレンドメニューの項目名のメッセージ番号(friend_list_menu.msg)。
	/// </summary>
	public static class FriendListMenuMessageType
	{
		public const int TALK = FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_SIDE_MENU_TALK;
		public const int DETAIL_REMOVE = FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_SIDE_MENU_REMOVE;
	}
}
