namespace Briletro
{
    /// <summary>
    /// エモーションスクリプト処理の種類を表す
    /// </summary>
    public enum EmotionScriptExecuteType
    {
        /// <summary>
        /// Zero means no processing, so a default-initialized command does nothing.
        /// </summary>
        None = 0,               //!< なし
        PlayTime = 1,           //!< 再生時間
        LoopPoint = 2,          //!< ループ開始地点
        PlayEffect = 3,         //!< エフェクトの再生
        PlayEffectTrace = 4,    //!< 追従付きエフェクトの再生
        PlaySE = 5,             //!< SEの再生
    }
}
