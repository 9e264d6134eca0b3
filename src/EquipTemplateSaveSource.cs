namespace Briletro
{
    /// <summary>
    /// 保存元の種類
    /// </summary>
    public enum EquipTemplateSaveSource : byte
    {
        /// <summary>
        /// Byte values start at one, so zero is never a valid source.
        /// </summary>
        Player = 0x01,          //!< プレイヤー(主人公)
        Partner = 0x02,         //!< 相棒
    }
}
