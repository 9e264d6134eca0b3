/*
 * An effect that shows nothing. Play, colour, sorting and speed calls do nothing, and it always
 * reports finished, ready and not playing. Only the enabled flag, the active state, the layer and
 * the scale are applied, to the component, its GameObject or the cached transform.
 */
using UnityEngine;

namespace Briletro
{
// プレハブが無いときの何もしないエフェクト (常に再生終了状態)
public class NullEffect : IEffect
{
    public override void Play() { }
    public override void Pause(bool b) { }
    public override void Stop() { }
    public override void Clear() { }
    public override bool IsPlaying() { return false; }
    public override bool IsFinished() { return true; }
    public override bool IsReady() { return true; }
    public override void SetColor(Color color) { }
    public override void SetColor(int index, Color color) { }
    public override void SetEnabled(bool b) { enabled = b; }
    public override bool IsEnabled() { return enabled; }
    public override void SetActive(bool b) { gameObject.SetActive(b); }
    public override bool IsActive() { return gameObject.activeSelf; }
    public override void SetLayer(int layer) { gameObject.layer = layer; }
    public override void SetOrderInLayer(int order) { }
    public override void SetSortingLayerId(int id) { }
    public override void SetAlphaEnabled(bool b) { }
    public override void SetScale(Vector3 scale) { selfTransform.localScale = scale; }
    public override void SetSpeed(float speed) { }

    /// <summary>
    /// Caches the transform that SetScale writes to, so SetScale relies on Awake having run.
    /// </summary>
    protected void Awake()
    {
        selfTransform = gameObject.transform;
    }
}
} // namespace Briletro
