namespace Briletro
{
    /// <summary>
    /// カットシーンのカテゴリー
    /// </summary>
    public enum CutsceneCategory
    {
        /// <summary>
        /// Numbering starts at one, so zero is never a valid category and can mark unset data.
        /// </summary>
        MainQuest = 1,      //!< メインクエスト
        SubQuest = 2,       //!< サブクエスト
        Npc = 3,            //!< Npc
        Map = 4,            //!< マップ
        EventQuest = 5,     //!< イベントクエスト
        JobQuest = 6,       //!< 転職クエスト
        DailyQuest = 7,     //!< 日課クエスト
        WeeklyQuest = 8,    //!< 週課クエスト
        RandomEvent = 9,    //!< ランダムイベント
    }
}
