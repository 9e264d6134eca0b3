namespace Briletro
{
    /// <summary>
    /// フィールドのステレオカメラ種別
    /// </summary>
    public enum FieldStereoCameraType
    {
        /// <summary>
        /// 0 is the default, so an unset camera type means no stereo camera.
        /// </summary>
        None,           // なし
        VR2D,           // VR(2D)
        VR3D,           // VR(3D)
        Anaglyph,       // アナグリフ
    }
}
