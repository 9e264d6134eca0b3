/*
 * Comparison that sorts UIFriendTalkData by TalkID ascending, so smaller IDs come first and equal
 * IDs compare as 0.
 */
namespace Briletro
{
    /// <summary>
    /// フレンド会話ログ用ソート
    /// </summary>
    public class UIFriendTalkSort
    {
        public static int CompareByTalkIdAsc(UIFriendTalkData lhs, UIFriendTalkData rhs)
        {
            if (lhs.TalkID < rhs.TalkID)
            {
                return -1;
            }
            else if (lhs.TalkID > rhs.TalkID)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
