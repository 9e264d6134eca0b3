namespace Briletro
{
    /// <summary>
    /// 釣り用演出タイプ
    /// </summary>
    public enum FishingWaterEffectType
    {
        /// <summary>
        /// 0 is the default, so no effect plays unless Water is set.
        /// </summary>
        None,
        Water,
    }
}
