namespace Briletro
{
    /// <summary>
    /// マップトリガー・エフェクト・タイプ
    /// </summary>
    public enum MapTriggerEffectType
    {
        /// <summary>なし</summary>
        None = 0,
        /// <summary>ワープ</summary>
        Warp,
        /// <summary>マッチング</summary>
        Matching,
        /// <summary>ワープ2</summary>
        Warp2,
    }
}
