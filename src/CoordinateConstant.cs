namespace Briletro
{
    /// <summary>
    /// @brief 座標値の定数
    /// </summary>
    public static class CoordinateConstant
    {
        /// <summary>
        /// MB48換装システムを表す座標値
        /// </summary>
        public const int COORDINATE_MB48 = 150;

        /// <summary>
        /// MZ12換装システムを表す座標値
        /// </summary>
        public const int COORDINATE_MZ12_SYSTEM = 3000;

        /// <summary>
        /// MB91釣りロッドシステムを表す座標値
        /// </summary>
        public const int COORDINATE_FISHING_ROD = 4001;

        /// <summary>
        /// MB95釣具宝箱表示用座標値
        /// </summary>
        public const int COORDINATE_FISHING_TREASURE = 5003;
    }
}
