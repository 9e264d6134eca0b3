namespace Briletro
{
    /// <summary>
    /// スター座標取引で処理の要求
    /// </summary>
    public enum DealingRequest
    {
        /// <summary>
        /// Zero means no request, so a default-initialized value sends nothing.
        /// </summary>
        NoRequest = 0,      //!< 要求なし
        Claimant = 1,       //!< 取引の申請する
        ProgressState = 2,  //!< 取引進行状態遷移
        ItemChoice = 3,     //!< 取引アイテム選択
    }
}
