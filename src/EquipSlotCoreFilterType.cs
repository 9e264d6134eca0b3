namespace Briletro
{
    /// <summary>
    /// @brief スロットコア抽出タイプ
    /// </summary>
    public enum EquipSlotCoreFilterType
    {
        /// <summary>
        /// Minus one means not yet set, so zero can mean no filter.
        /// </summary>
        None = -1,      //!< 未設定
        All = 0,        //!< 未フィルター
        Red = 1,        //!< 赤
        Blue = 2,       //!< 青
        Yellow = 3,     //!< 黄
        Green = 4,      //!< 緑
        White = 5,      //!< 白
    }
}
