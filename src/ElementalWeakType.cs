namespace Briletro
{
    /// <summary>
    /// 属性辞書情報の耐性種別
    /// </summary>
    public enum ElementalWeakType : int
    {
        /// <summary>
        /// Zero is the default, so an unset entry means normal damage.
        /// </summary>
        Normal = 0,         //!< 等倍
        Weak = 1,           //!< 弱点
        ReverseWeak = 2,    //!< 耐性
    }
}
