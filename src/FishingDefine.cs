namespace Briletro
{
    /// <summary>
    /// 釣りの抽選結果
    /// </summary>
    public enum FishingDropCategory
    {
        /// <summary>
        /// 0 is the default, so an unset result reads as no draw.
        /// </summary>
        None,               // 無し
        /// <summary>
        /// This is not a final outcome. It means another draw is needed before the catch is
        /// decided.
        /// </summary>
        NextLottery,        // あたりを引くための抽選
        Miss,               // はずれ
        Item,               // 魚
        Enemy,              // 敵
    }

    /// <summary>
    /// 釣りの表示ステータス
    /// </summary>
    public enum FishingFlag
    {
        /// <summary>
        /// 0 is the default, so the icon is hidden unless IconVisible is set.
        /// </summary>
        None,
        IconVisible,
    }
}
