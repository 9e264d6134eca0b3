namespace Briletro
{
    /// <summary>
    /// レスポンスコードのパラメータ
    /// 送信は、WhatIsTheResponseCode型で行う
    /// </summary>
    public enum DealingResponse
    {
        /// <summary>
        /// Zero is the waiting state, so a default value is not mistaken for a result.
        /// </summary>
        ResponseWaiting = 0,        //!< レスポンス待ち
        /// <summary>
        /// Only this value reports success; values two through eleven are failure reasons.
        /// </summary>
        Success = 1,                //!< 成功 - 取引申請受け付けた またはアイテム、ゴールド、ストーンいずれかの指定成功
        ByPartnersWaitState = 2,    //!< 失敗 - 相手の返信待ち状態
        DontHaveItem = 3,           //!< 失敗 - リクエストしたアイテムを持っていない
        DontHaveGold = 4,           //!< 失敗 - リクエストしたゴールドを持っていない
        DontHaveGem = 5,            //!< 失敗 - リクエストしたストーンを持っていない
        HasBeenCanceled = 6,        //!< 失敗 - キャンセルされた
        DontEnterField = 7,         //!< 失敗 - フィールドにいない
        DifferentTradeIsInProgress = 8, //!< 失敗 - 別の取引をしている
        PartnerIsNotExisting = 9,   //!< 失敗 - 取引相手が存在しない
        ImpossibleInThisState = 10, //!< 失敗 - 今の状態では実行できないリクエスト
        UndefinedError = 11,        //!< 失敗 - 未定義エラー
    }
}
