namespace Briletro
{
    /// <summary>
    /// 名称表示種別
    /// </summary>
    public enum DisplayNameType
    {
        /// <summary>
        /// Values zero to three are valid choices; Max is the count, not a selectable option.
        /// </summary>
        Hide = 0,               //!< 非表示
        NameOnly = 1,           //!< 名前のみ
        UserIdOnly = 2,         //!< ユーザーIDのみ
        NameAndUserId = 3,      //!< 名前とユーザーID
        /// <summary>
        /// Equals the number of real options, so loops and range checks stop below it.
        /// </summary>
        Max = 4,                //!< 最大値
    }
}
