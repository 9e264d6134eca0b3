namespace Briletro
{
    /// <summary>
    /// 押した取引ボタン状態
    /// </summary>
    public enum DealingState
    {
        /// <summary>
        /// The positive values follow the order of the trade steps, from zero up to completion at
        /// seven.
        /// </summary>
        NoDeal = 0,                     //!< 未取引
        ApprovalButton = 1,             //!< 承認ボタン
        WaitPartnersApprovalButton = 2, //!< 相手の承認ボタン待ち
        ItemChoice = 3,                 //!< アイテムを選択
        WaitPartnersFixButton = 4,      //!< 相手から確定ボタン待ち
        ExecuteButton = 5,              //!< 確定
        WaitPartnersExecuteButton = 6,  //!< 相手から取引執行ボタン待ち
        Completion = 7,                 //!< 取引完了

        /// <summary>
        /// Cancel is negative so it sits outside the ordered step range.
        /// </summary>
        Cancel = -1,                    //!< キャンセル（処理途中で取引相手が離脱等）
    }
}
