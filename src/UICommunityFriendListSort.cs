/*
 * Comparison functions for sorting friend rows newest first. Each returns -1 when lhs is newer, so
 * lhs sorts earlier; for example, lhs at 10:00 and rhs at 09:00 gives -1. Each Sort* variant
 * compares one key and breaks ties with the other.
 */
namespace Briletro {
    // フレンドリストとメッセージリストのソート用クラス
    public class UICommunityFriendListSort {
        //入退場が新しい順に並び替え
        public static int CompareByInOutDateDesc(
                UICommunityFriendListData lhs,
                UICommunityFriendListData rhs) {
            if( rhs.LastPlayDate < lhs.LastPlayDate ){
                return -1;
            }
            if( rhs.LastPlayDate > lhs.LastPlayDate ){
                return 1;
            }
            return 0;
        }
        //最終メッセージが新しい順に並び替え
        public static int CompareByLastMsgDateDesc(
                UICommunityFriendListData lhs,
                UICommunityFriendListData rhs) {
            if( rhs.LastMsgDate < lhs.LastMsgDate ){
                return -1;
            }
            if( rhs.LastMsgDate > lhs.LastMsgDate ){
                return 1;
            }
            return 0;
        }
        //入退場が新しい順に並び替え
        public static int SortCompareByInOutDateDesc(
                UICommunityFriendListData lhs,
                UICommunityFriendListData rhs) {
            int no;
            // Only equal LastPlayDate values fall through to the message-date comparison, which
            // ties for rows filled by SetData.
            if( ( no = CompareByInOutDateDesc(lhs, rhs) ) != 0 ) {
                return no;
            }
            return ( no = CompareByLastMsgDateDesc(lhs, rhs) );
        }
        //最終メッセージが新しい順に並び替え
        public static int SortCompareByLastMsgDateDesc(
                UICommunityFriendListData lhs,
                UICommunityFriendListData rhs) {
            int no;
            // Equal message dates, which is every row filled by SetData, fall back to ordering by
            // in/out time.
            if( ( no = CompareByLastMsgDateDesc(lhs, rhs) ) != 0 ) {
                return no;
            }
            return ( no = CompareByInOutDateDesc(lhs, rhs) );
        }
    }
}
