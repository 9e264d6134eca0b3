namespace Briletro
{
    /// <summary>
    /// グループファインダーの表示結果
    /// </summary>
    public enum GroupFinderMatchResult
    {
        /// <summary>
        /// Failure is 0, so a default value reads as an error.
        /// </summary>
        Failure,                    // エラー
        ChangeWaitMatching,         // 待機モードに移行
        ChangeEnterField,           // フィールドに移行
        CancelOwn,                  // 自分のみ脱退
        CancelOther,                // 他のパーティーメンバー脱退
        ShortfallOfJobLevel,        // ジョブレベル不足で入れない
        /// <summary>
        /// Explicit values start at 6, which is the same number the implicit count reaches here.
        /// The explicit values only pin the numbers in place.
        /// </summary>
        NotClearQuest = 6,          // クリアしていないコンテンツであった
        NotReceiveQuest = 7,        // 依頼を受けていない
        NotHaveCostItem = 8,        // 必要アイテムを所持していない
        AddMember = 9,              // メンバー追加
        OutOfInnerInterval = 10,    // 準備時間を経過している
        ForbidGroupFinderMap = 11,  // グルファ利用禁止区域
        PlayGroupFinder = 12,       // 出現先マップ内でのみ再マッチ可能
        ForceFieldExit = 13,        // 強制フィールド退場
        /// <summary>
        /// Implicitly 14, following ForceFieldExit at 13.
        /// </summary>
        IsBAN,                      // BAN中
    }

    public enum GroupFinderContentShowConditionType
    {
        /// <summary>
        /// 0 means there is no show condition.
        /// </summary>
        None = 0,                   // なし
        QuestOffer,                 // 受注で表示
        QuestClear                  // クリアで表示
    }

    public enum GroupFinderContentCategory
    {
        Dungeon,                    // ダンジョン
        BossBattle,                 // ボス戦
        Event,                      // イベント
        GroupBattle,                // 特別クエスト

        /// <summary>
        /// Max is a count of categories, 4 here, and not a category itself. Keep it last so it
        /// stays equal to the number of members above it.
        /// </summary>
        Max,
    }
    public enum GroupFinderOperationCode
    {
        EntryGroupFinder = 1,           // 参加申請
        EntryCancel = 2,                // 申請取り消し
        FixGroup = 3,                   // メンバー確定
        FixGroupCancel = 4,             // 確定取り消し
        GroupStateInfo = 5,             // 状態通知
        ReplaceTemporarySavePosition = 6, // コンテンツ退出（一時保存位置へ戻る）
    }

    public enum GroupFinderState
    {
        None,                       // 未参加
        SelectionFixMember,         // メンバー確定待ち
        WaitingOtherFixMember,      // 他メンバーの確定待ち
        ExitField,                  // フィールド退出
    }
}
