/*
 * Sets the contract that every effect component implements for playback, color, visibility,
 * layering, scale and speed, and keeps the auto-destroy and loop flags in the base class so that
 * all effects share the same setters.
 */
using UnityEngine;

namespace Briletro
{
// エフェクトの基底 (EffectManager が生成する GameObject のコンポーネント)
public abstract class IEffect : MonoBehaviour
{
    // 自身の Transform
    public Transform selfTransform;

    // 再生終了時に呼ばれる
    public EffectFinishedCallback EffectFinished;

    // 描画レイヤー番号 (UI は他の UI エフェクトと同じ 5)
    public static class RenderLayer
    {
        public const int UI_Normal = 5;
    }

    /// <summary>
    /// Written only by SetAutoDestroy and read back by IsAutoDestroy; it is false until set.
    /// </summary>
    private bool _isAutoDestroy;
    private bool _isLoop;

    public abstract void Play();
    public abstract void Pause(bool b);
    public abstract void Stop();
    public abstract void Clear();
    public abstract bool IsPlaying();
    public abstract bool IsFinished();
    public abstract bool IsReady();
    public abstract void SetColor(Color color);
    public abstract void SetColor(int index, Color color);
    public abstract void SetEnabled(bool b);
    public abstract bool IsEnabled();
    public abstract void SetActive(bool b);
    public abstract bool IsActive();
    public abstract void SetLayer(int layer);
    public abstract void SetOrderInLayer(int order);
    public abstract void SetSortingLayerId(int id);
    public abstract void SetAlphaEnabled(bool b);
    public abstract void SetScale(Vector3 scale);
    public abstract void SetSpeed(float speed);

    // 再生終了時に自動で破棄するかどうか
    public void SetAutoDestroy(bool b)
    {
        _isAutoDestroy = b;
    }

    public bool IsAutoDestroy()
    {
        return _isAutoDestroy;
    }

    // ループ再生設定
    public virtual void SetLoop(bool b)
    {
        _isLoop = b;
    }
}
} // namespace Briletro
