namespace Briletro
{
    /// <summary>
    /// 属性情報
    /// </summary>
    public enum ElementalType : int
    {
        // 魔法攻撃属性用データ一致させるために連番で定義している
        Unknown = -1,   //!< 未定義
        /// <summary>
        /// The values must stay sequential so they match the magic attack element data by index.
        /// </summary>
        None = 0,       //!< 無属性
        Fire = 1,       //!< 火
        Water = 2,      //!< 水
        Earth = 3,      //!< 土
        Wind = 4,       //!< 風
        Ether = 5,      //!< エーテル
        PrimaMateria = 6,   //!< 原初物質
        Light = 7,          //!< 光
        Dark = 8,           //!< 闇
        Slash = 9,          //!< 斬
        Pierce = 10,        //!< 突
        Strike = 11,        //!< 打
        Event1 = 12,        //!< イベント1
        Event2 = 13,        //!< イベント2

        /// <summary>
        /// Max equals the count of elements from zero to thirteen, so arrays sized by it cover
        /// every element.
        /// </summary>
        Max = 14,           //!< 最大
    }
}
