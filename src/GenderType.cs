namespace Briletro
{
    /// <summary>
    /// 性別
    /// </summary>
    public enum GenderType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// 男性
        /// </summary>
        Male,

        /// <summary>
        /// 女性
        /// </summary>
        Female,

        /// <summary>
        /// 使用禁止（最大数を表す）
        /// </summary>
        Max
    }
}
