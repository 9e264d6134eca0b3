namespace Briletro
{
    /// <summary>
    /// ミニマップに表示するアイコンの種別
    /// </summary>
    public enum MiniMapIconType
    {
        /// <summary>
        /// None is 0. The rest are numbered 1 to 13 in declaration order, for example Market is 5
        /// and BoxGacha is 13.
        /// </summary>
        None = 0,

        /// <summary>
        /// ワープ
        /// </summary>
        Warp,

        /// <summary>
        /// 酒場
        /// </summary>
        Tavern,

        /// <summary>
        /// 教会
        /// </summary>
        Church,

        /// <summary>
        /// 道具屋
        /// </summary>
        LocalShop,

        /// <summary>
        /// バザール
        /// </summary>
        Market,

        /// <summary>
        /// ギルド
        /// </summary>
        Guild,

        /// <summary>
        /// 倉庫
        /// </summary>
        Warehouse,

        /// <summary>
        /// 釣り場
        /// </summary>
        Fishing,

        /// <summary>
        /// 景品交換所
        /// </summary>
        TokenExchange,

        /// <summary>
        /// 採掘場
        /// </summary>
        Mining,

        /// <summary>
        /// ハウジング(配置された家具)
        /// </summary>
        Housing,

        /// <summary>
        /// BOXガチャ
        /// </summary>
        BoxGacha
    }
}
