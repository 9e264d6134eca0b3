namespace Briletro
{
    /// <summary>
    /// ブラックスミスの起動種別
    /// </summary>
    public enum BlackSmithBootType
    {
        /// <summary> 強化 </summary>
        BuildUp,

        /// <summary> 限界突破 </summary> 
        LimitBreak
    }
}
