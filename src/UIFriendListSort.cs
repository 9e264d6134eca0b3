/*
 * Comparison functions that sort UIFriendListData newest first, either by last play date or by
 * last message ticks, each using the other as the tie-breaker.
 */
namespace Briletro
{
    /// <summary>
    /// フレンドリスト用ソート
    /// </summary>
    public class UIFriendListSort
    {
        public static int CompareByInOutDateDesc(UIFriendListData lhs, UIFriendListData rhs)
        {
            // Returns -1 when lhs is later, so the later date sorts ahead; for example lhs 10:00
            // and rhs 09:00 gives -1.
            if (rhs.LastPlayDate < lhs.LastPlayDate)
            {
                return -1;
            }
            else if (rhs.LastPlayDate > lhs.LastPlayDate)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public static int CompareByLastMsgDateDesc(UIFriendListData lhs, UIFriendListData rhs)
        {
            if (rhs.LastMsgDate < lhs.LastMsgDate)
            {
                return -1;
            }
            if (rhs.LastMsgDate > lhs.LastMsgDate)
            {
                return 1;
            }
            return 0;
        }

        public static int SortCompareByInOutDateDesc(UIFriendListData lhs, UIFriendListData rhs)
        {
            int ret = CompareByInOutDateDesc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            // When play dates are equal, the later message decides; if both also tie, 0 leaves the
            // pair unordered.
            ret = CompareByLastMsgDateDesc(lhs, rhs);
            return ret;
        }
        public static int SortCompareByLastMsgDateDesc(UIFriendListData lhs, UIFriendListData rhs)
        {
            int ret = CompareByLastMsgDateDesc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByInOutDateDesc(lhs, rhs);
            return ret;
        }
    }
}
