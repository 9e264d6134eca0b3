namespace Briletro
{
    /// <summary>
    /// 再生フラグ
    /// </summary>
    public enum CutsceneFlag
    {
        /// <summary>
        /// Bit flags; None is zero so a default value plays no special options.
        /// </summary>
        None = 0x0,                     //!< なし
        PlayVoiceCurrentLanguage = 0x1, //!< 音声を現在の言語のデータで再生する
    }
}
