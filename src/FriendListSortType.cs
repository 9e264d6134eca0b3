/*
 * Two friend list sort orders; Max equals their count, 2.
 */
namespace Briletro
{
    public enum FriendListSortType
    {
        InOutDateDesc,      // 最近の日付順にソート
        LastMsgDateDesc,    // 最終メッセージの日付順にソート
        Max,
    }
}
