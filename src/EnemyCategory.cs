namespace Briletro
{
    /// <summary>
    /// 敵情報辞書の敵カテゴリ
    /// </summary>
    public enum EnemyCategory
    {
        /// <summary>
        /// Zero is the default, so a missing category reads as unknown.
        /// </summary>
        Unknown = 0,        //!< 未定義
        Human = 1,          //!< 人型
        Beast = 2,          //!< 獣
        Bird = 3,           //!< 鳥
        Lizard = 4,         //!< 爬虫類
        Plantoid = 5,       //!< 植物系
        Vermin = 6,         //!< 虫類
        Aquans = 7,         //!< 水生
        Undead = 8,         //!< アンデッド
        Artificial = 9,     //!< 機械
    }
}
