/*
 * Defines the identifiers for the group battle. Operation codes are numbered from 1, two ranking
 * views (own team and enemy team) are counted by Max, and an ascending or descending sort choice
 * is given. The message numbers for its gauge, timer, ranking and reward texts are grouped by
 * hundreds: 1 to 3 for the gauge, 101 for the timer, 201 to 207 for the ranking and 301 to 304 for
 * the reward.
 */
namespace Briletro
{
    /// <summary>
    /// Values start at 1, so default(GroupBattleOperationCode), which is 0, matches no named code.
    /// </summary>
    public enum GroupBattleOperationCode
    {
        GroupBattlePoint = 1,           // 大規模放出ミッションポイント
        GetRanking = 2,                 // ランキング
        GroupBattleStartTimeInfo = 3,   // 大規模放出ミッション開催
        JumpGroupBattleMap = 4,         // 大規模放出ミッションマップへのワープ
    }

    public enum GroupBattleRankingFilterType
    {
        PlayerGroup,    // 自分のチームを見る
        EnemyGroup,     // 敵のチームを見る
        /// <summary>
        /// Max is 2, the number of views declared above it.
        /// </summary>
        Max
    }

    public enum GroupBattleRankingSortFilterType
    {
        Asc,    // 昇順
        Desc,   // 降順
    }

    public static class GroupBattleMsgNo
    {
        // 大規模放出ミッションポイントゲージ
        public const int GROUP_BATTLE_GAUGE_POINT              = 1;     // 特別クエスト：ポイント

        public const int GROUP_BATTLE_GAUGE_POINT_PLAYER_ADD   = 2;     // 特別クエスト：プレイヤー側ポイント加算
        public const int GROUP_BATTLE_GAUGE_POINT_ENEMY_ADD    = 3;     // 特別クエスト：敵側ポイント加算

        // 大規模放出ミッション制限時間
        public const int GROUP_BATTLE_TIMER_LIMIT              = 101;   // 特別クエスト：残り時間

        // 大規模放出ミッションランキング
        public const int GROUP_BATTLE_RANKING                       = 201;  // 特別クエスト：ランキング
        public const int GROUP_BATTLE_RANKING_PLAYER_TEAM_POINT     = 202;  // 特別クエスト：プレイヤーチーム累計ポイント
        public const int GROUP_BATTLE_RANKING_ENEMY_TEAM_POINT      = 203;  // 特別クエスト：敵チーム累計ポイント
        public const int GROUP_BATTLE_RANKING_POINT                 = 204;  // 特別クエスト：ランキングポイント
        public const int GROUP_BATTLE_RANKING_SORT_PLAYER_TEAM      = 205;  // 特別クエスト：プレイヤーチーム
        public const int GROUP_BATTLE_RANKING_SORT_ENEMY_TEAM       = 206;  // 特別クエスト：敵チーム
        public const int GROUP_BATTLE_RANKING_AGGREGATION           = 207;  // 特別クエスト：ランキング集計中
        

        // 大規模放出ミッションランキング貢献報酬
        public const int GROUP_BATTLE_REWARD                        = 301;  // 特別クエスト：貢献度報酬
        public const int GROUP_BATTLE_REWARD_ERROR                  = 302;  // 特別クエスト：報酬エラー
        public const int GROUP_BATTLE_REWARD_SUCCESS                = 303;  // 特別クエスト：報酬受け取り成功
        public const int GROUP_BATTLE_REWARD_TO_PRESENTBOX          = 304;  // 特別クエスト：プレゼントボックスへの移動案内
    }
}
