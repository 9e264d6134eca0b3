namespace Briletro
{
    /// <summary>
    /// @breif コース指定
    /// </summary>
    public enum CourseType : int
    {
        /// <summary>
        /// Free accepts either course; the numeric values are part of the stored course setting.
        /// </summary>
        Free = 0,       //!< 任意のコース
        Fashion = 1,    //!< おしゃれコース
        Comfortable = 2,//!< 快適コース
    }
}
