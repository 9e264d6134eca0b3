namespace Briletro
{
    /// <summary>
    /// 出品状態コードのパラメータ
    /// </summary>
    public enum ExhibitStateCodeParameter
    {
        /// <summary>
        /// Zero is the default, so an unset state reads as still listed.
        /// </summary>
        Exhibition = 0, //!< 掲示中
        Sold = 1, //!< 売却済み
        Expiration = 2, //!< 期限切れ
        Unknown = 3, //!< 不明
    }
}
