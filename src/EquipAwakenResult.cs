namespace Briletro
{
    /// <summary>
    /// 素質解放時のレスポンス、処理結果
    /// </summary>
    public enum EquipAwakenResult : byte
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,

        /// <summary>
        /// 失敗 サーバーエラー
        /// </summary>
        Failure = 1,

        /// <summary>
        /// 失敗 対象装備を所有していない
        /// </summary>
        NotHaveTargetItem = 2,

        /// <summary>
        /// 失敗 対象の装備と開放に必要な装備が適合していない
        /// </summary>
        NotMatch = 3,

        /// <summary>
        /// 失敗 対象の装備素質開放に使う装備が足りない
        /// </summary>
        NotHaveCost = 4,

        /// <summary>
        /// 失敗 対象装備の素質が見つからない
        /// </summary>
        NotFoundAwaken = 5,

        /// <summary>
        /// 失敗 対象装備のレベルが足りない
        /// </summary>
        NotEnoughLevel = 6,

        /// <summary>
        /// 失敗 対象装備の限界突破回数が足りない
        /// </summary>
        NotEnoughLimitBreak = 7,
    }
}
