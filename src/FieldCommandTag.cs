namespace Briletro
{
    /// <summary>
    /// フィールドのコマンドタグ
    /// </summary>
    public enum FieldCommandTag
    {
        /// <summary>
        /// Zero means no command.
        /// </summary>
        None = 0,           //!< なし
        GroupBattle = 1,    //!< 振ってストーン
        RideHarvest = 2,    //!< 乗り採取
    }
}
