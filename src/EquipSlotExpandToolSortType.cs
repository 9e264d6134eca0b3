namespace Briletro
{
    /// <summary>
    /// @brief 素材装備選択 - ソート設定ファイル
    /// </summary>
    public enum EquipSlotExpandToolSortType
    {
        /// <summary>
        /// Minus one means unset; only zero to three are valid sort orders.
        /// </summary>
        None = -1,              //!< 設定なし
        IdAsc = 0,              //!< IDで昇順ソート
        IdDesc = 1,             //!< IDで降順ソート
        RareRankAsc = 2,        //!< レアランクで昇順ソート
        RareRankDesc = 3,       //!< レアランクで降順ソート
        Max = 4,                //!< 最大最小
    }
}
