namespace Briletro
{
    /// <summary>
    /// 抽選タイプ
    /// </summary>
    public enum GachaType
    {
        /// <summary>
        /// The explicit 0 makes Default the zero value. Stepup, Ticket and Free follow as 1, 2 and
        /// 3.
        /// </summary>
        Default = 0,                        // 通常ガチャ
        Stepup,                             // ステップアップガチャ
        Ticket,                             // チケットガチャ
        Free,                               // フリーガチャ
        Gem,                                // ジェムガチャ
    }

    /// <summary>
    /// ガチャ抽選リザルト
    /// </summary>
    public enum GachaResult
    {
        /// <summary>
        /// Success through GetEndItem are implicitly 0 to 6. That range is kept apart from the
        /// block starting at 1001.
        /// </summary>
        Success,                            // 成功
        NotEnoughGem,                       // ジェム不足
        InvalidId,                          // IDが不正
        FailureUnknown,                     // 不明要因による失敗
        NotEnoughTicket,                    // チケット不足
        OutOfPeriod,                        // 期間外
        GetEndItem,                         // ドロップ抽選完走済み
        /// <summary>
        /// Values are explicit from 1001 to 1003. The members after ImpossibleToAquire continue
        /// implicitly: Busy is 1004, and so on up to NotEnoughFree at 1010. Inserting a member here
        /// renumbers everything after it.
        /// </summary>
        BagIsFull = 1001,                   // バッグの空きが足りない
        AcquisitionUpperLimit = 1002,       // 取得時の上限チェックに引っかかる
        ImpossibleToAquire = 1003,          // 取得できない
        Busy,                               // 処理中に追加で処理が行われた場合
        ExceededRevolving,                  // 回転数が上限を超えた場合
        FieldLeaving,                       // フィールド退場に引っかかった
        FreeRestriction,                    // フリーガチャの制限
        InvalidDiscountId,                  // 割引IDの指定が不正
        NoResponse,                         // レスポンスの取得に失敗した
        NotEnoughFree,                      // 無料ガチャ不足
    }

    /// <summary>
    /// ガチャ抽選内部カテゴリ
    /// </summary>
    public enum GachaRevolvingType
    {
        /// <summary>
        /// The lowercase names are used as they stand. If the names are ever turned into strings,
        /// renaming them would change those strings.
        /// </summary>
        gacha_purchase = 0,                 // 通常Gemによる購入
        gacha_daily_free,                   // デイリー無料ガチャ
        gacha_ticket_use,                   // チケットの消費
    }
}
