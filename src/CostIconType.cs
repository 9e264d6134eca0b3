namespace Briletro
{
    /// <summary>
    /// @breif 消費貨幣のアイコン用種類
    /// </summary>
    public enum CostIconType
    {
        /// <summary>
        /// Zero means no currency icon is shown; the other values pick which currency the cost is
        /// paid in.
        /// </summary>
        None = 0,           //!< なし
        Gem = 1,            //!< 特別貨幣
        Money = 2,          //!< 所持金
        GachaTicket = 3,    //!< ガチャチケット
        AlchemyStone = 4,   //!< 錬成の石
        Like = 5,           //!< いいね
        CasinoMedal = 6,    //!< カジノメダル
    }
}
