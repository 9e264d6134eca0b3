using ExitGames.Client.Photon;

namespace Briletro
{
    /// <summary>
    /// Implicit values run from Dayly at 0 to StoreItem at 8. Max is 9, the number of bonus types,
    /// and stays last. A new type must go before Max, or Max no longer counts the types.
    /// </summary>
    public enum LoginBonusType
    {
        /// <summary>
        /// 毎日
        /// </summary>
        Dayly,
        /// <summary>
        /// 期間
        /// </summary>
        Event,
        /// <summary>
        /// 毎月
        /// </summary>
        Monthly,
        /// <summary>
        /// 特定日
        /// </summary>
        SpecificDays,
        /// <summary>
        /// 連続
        /// </summary>
        Continuation,
        /// <summary>
        /// VIP
        /// </summary>
        VIP,
        /// <summary>
        /// 配布
        /// </summary>
        Distribution,
        /// <summary>
        /// 補償
        /// </summary>
        Compensation,
        /// <summary>
        /// ストアアイテム
        /// </summary>
        StoreItem,

        Max
    }
}
