namespace Briletro
{
    /// <summary>
    /// Sorting is unset at -1, so a default of 0 already means sort by oldest application.
    /// </summary>
    public enum BondApplicantSortType
    {
        /// <summary>
        /// 未設定タイプ
        /// </summary>
        None = -1,

        /// <summary>
        /// 古い申請順
        /// </summary>
        OldRegister = 0 ,

        /// <summary>
        /// 新しい申請順
        /// </summary>
        NewRegister ,

        /// <summary>
        /// 極値
        /// </summary>
        Max ,
    } ;
}
