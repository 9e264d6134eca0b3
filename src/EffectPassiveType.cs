namespace Briletro
{
    /// <summary>
    /// 魂による起動
    /// </summary>
    public enum EffectPassiveType
    {
        /// <summary>
        /// Zero means no passive effect is active.
        /// </summary>
        None = 0,           //!< なし
        Deck = 1,           //!< デック効果
        Hand = 2,           //!< 手札効果
        Have = 3,           //!< 所持効果
        Equip = 4,          //!< 装備効果
    }
}
