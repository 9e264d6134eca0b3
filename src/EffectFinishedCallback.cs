namespace Briletro
{
    /// <summary>
    /// エフェクト再生終了時に呼ばれるコールバックハンドラ
    /// </summary>
    /// <param name="effect">エフェクト再生タイプ</param>
    public delegate void EffectFinishedCallback(IEffect effect);
}
