namespace Briletro
{
    /// <summary>
    /// 釣りMsgNo
    /// </summary>
    public static class FishingMsgNo
    {
        /// <summary>
        /// These are message numbers used to look up text, and they are numbered from 1. A number
        /// here has to match an entry in the message table the fishing menu reads.
        /// </summary>
        public const int FISHING_TITLE = 1;            // 釣り:タイトル
        public const int FISHING_BAIT = 2;             // 釣り:エサ
        public const int FISHING_CHAT_GOLD = 3;        // 釣り:チャット 金
        public const int FISHING_CHAT_SILVER = 4;      // 釣り:チャット 銀
        public const int FISHED_CHARACTER = 5;         // 釣り:釣ったキャラクター
        public const int FISH_CHARACTER = 6;           // 釣り:釣るキャラクター
        public const int FISH_MISS = 7;                // 釣り:はずれ
        public const int FISH_ALERT_LACK_BAIT = 8;     // 釣り:エサ不足アラート
        public const int FISHING_RESULT = 9;           // 釣り:結果
        public const int FISHING_RARITY = 10;          // 釣り:レアリティ
        public const int FISHING_SIZE = 11;            // 釣り:サイズ
    }
}
