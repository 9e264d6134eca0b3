namespace Briletro
{
    /// <summary>
    /// @breif 装備情報
    /// </summary>
    public struct EquippedData
    {
        /// <summary>
        /// @brief ユニークデータ
        /// </summary>
        public UniqueItemData uniqueData;

        /// <summary>
        /// @brief アイテムデータ
        /// </summary>
        public ItemData itemData;

        /// <summary>
        /// @brief 前のアイテムデータ
        /// </summary>
        public ItemData prevItemData;
    }
}
