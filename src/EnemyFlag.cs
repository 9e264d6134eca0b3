namespace Briletro
{
    /// <summary>
    /// 敵フラグ
    /// </summary>
    public enum EnemyFlag
    {
        /// <summary>
        /// Bit flags, so more flags can be added as further powers of two.
        /// </summary>
        None = 0,               //!< なし
        MoveDisabled = (1 << 0) //!< 移動不可
    }
}
