/*
 * Pairs a FriendParameter with a mutable unread count, which starts from the parameter's
 * UnreadNumber.
 */
namespace Briletro
{
	/// <summary>
	/// フレンドリストの1件: サーバーから届いたフレンド情報と未読メッセージ数。
	/// </summary>
	public class FriendListDataElement
	{
		public FriendParameter Param;
		public int UnReadNum;

		public FriendListDataElement(FriendParameter param)
		{
			Param = param;
			UnReadNum = param.UnreadNumber;
		}
	}
}
