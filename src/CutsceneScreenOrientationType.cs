namespace Briletro
{
    /// <summary>
    /// 画面の向きのタイプ
    /// </summary>
    public enum CutsceneScreenOrientationType
    {
        /// <summary>
        /// Starts at one, so a zero value is not a valid orientation.
        /// </summary>
        Portrait = 1,   //!< 縦動画
        Landscape = 2,  //!< 横動画
    }
}
