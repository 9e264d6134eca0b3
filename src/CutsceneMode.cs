namespace Briletro
{
    /// <summary>
    /// カットシーンの種類
    /// </summary>
    public enum CutsceneMode
    {
        /// <summary>
        /// Exit is zero, so a default-initialized mode means the cutscene has ended.
        /// </summary>
        Exit = 0,           //!< 終了
        Default = 1,        //!< 通常カットシーン
        Talk = 2,           //!< 会話
        RealtimeMovie = 3,  //!< リアルタイムムービー
    }
}
