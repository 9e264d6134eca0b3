namespace Briletro
{
    /// <summary>
    /// @brief 素材装備選択 - ソート設定ファイル
    /// </summary>
    public enum EquipSlotCoreSortType
    {
        /// <summary>
        /// Minus one means unset; values zero to three are the valid sort orders.
        /// </summary>
        None = -1,      //!< 設定なし
        IdAsc = 0,      //!< IDで昇順ソート
        IdDesc = 1,     //!< IDで降順ソート
        RareRankAsc = 2,//!< レアランクで昇順ソート
        RareRankDesc = 3,//!< レアランクで降順ソート

        /// <summary>
        /// Max is the number of valid sort orders, not a selectable option.
        /// </summary>
        Max = 4,        //!< 最大
        ObatinedDesc,   //!< 入手が新しい順
        ObatinedAsc,    //!< 入手が古い順
        LevelDesc,      //!< レベル高い順
        LevelAsc,       //!< レベル低い順
    }
}
