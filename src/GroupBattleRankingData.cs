namespace Briletro
{
    /// <summary>
    /// リストに表示するランキングのデータ
    /// </summary>
    public class GroupBattleRankingData
    {
        /// <summary>
        ///  プレイヤーID
        /// </summary>
        public int PlayerId;

        /// <summary>
        ///  プレイヤー名
        /// </summary>
        public string PlayerName;

        /// <summary>
        /// ラウンド・ポイント
        /// </summary>
        public int Point;

        /// <summary>
        /// ランキング順位
        /// </summary>
        public int Rank;

        /// <summary>
        /// 自身が属するグループかどうかの真偽値
        /// </summary>
        public bool IsPlayerGroup;

        public GroupBattleRankingData()
        {
        }
    }
}
