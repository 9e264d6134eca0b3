/*
 * Drives a prefab instance's child Animators and ParticleSystems as one effect. Play, Pause, Stop
 * and SetSpeed go out to every cached child component, while color, layer, sorting and
 * alpha-shader changes go to every child Renderer. The three child arrays are looked up once, on
 * first use, and then shared by all methods. Each Unity Update polls IsFinished, which counts the
 * effect as done only when no particle system loops or plays and every Animator's layer-0 state is
 * non-looping and past its end; the finish callback then fires and, if auto destroy is set,
 * EffectManager destroys the GameObject. Alpha changes swap shaders on per-renderer material
 * copies, which OnDestroy destroys.
 */
using UnityEngine;

namespace Briletro
{
// アニメーターエフェクト
public class AnimatorEffect : IEffect
{
    /// <summary>
    /// Filled lazily by GetAnimators; the first result is kept, so components added afterwards are
    /// not seen by any method.
    /// </summary>
    private Animator[] _animators;
    private Renderer[] _renderers;
    private ParticleSystem[] _particleSystems;

    /// <summary>
    /// Becomes true on the first SetAlphaEnabled call that changes state, and tells OnDestroy that
    /// material copies exist and must be destroyed.
    /// </summary>
    private bool _isAlphaChanged;
    /// <summary>
    /// Starts false, so a first SetAlphaEnabled(false) returns at once without touching any
    /// material.
    /// </summary>
    private bool _isAlphaEnabled;

    /// <summary>
    /// The x scale last applied to particle start sizes. SetScale multiplies sizes by the ratio to
    /// it, so sizes follow the scale without the originals being stored.
    /// </summary>
    private float _prevScale = 1.0f;


    //--------------------------------
    // 処理
    //--------------------------------
    // 再生開始
    public override void Play()
    {
        // アニメーターを再生開始
        foreach (var animator in GetAnimators()) {
            // The state is read before any speed change, and Play then restarts this same layer-0
            // state from normalized time 0.
            var state = animator.GetCurrentAnimatorStateInfo(0);
            // Only a frozen animator (speed 0, left by Pause or Stop) is set back to 1, so a speed
            // from SetSpeed survives a replay.
            if (animator.speed == 0.0f) {
                animator.speed = 1.0f;
            }
            animator.Play(state.fullPathHash, 0, 0.0f);
        }

        // パーティクルシステムを再生開始
        foreach (var ps in GetParticleSystems()) {
            ps.Play();
        }
    }

 
    // 再生一時停止
    public override void Pause(bool b)
    {
        // アニメーターを再生一時停止
        foreach (var animator in GetAnimators()) {
            if (b) {
                // Pausing freezes the animator through its speed; Pause(false) resumes at 1, not
                // at any value set by SetSpeed.
                animator.speed = 0.0f;
            }
            else {
                animator.speed = 1.0f;
            }
        }

        // パーティクルシステムを再生一時停止
        foreach (var ps in GetParticleSystems()) {
            if (b) {
                ps.Pause();
            }
            else {
                ps.Play();
            }
        }
    }


    // 再生停止
    public override void Stop()
    {
        // アニメーターを再生停止
        foreach (var animator in GetAnimators()) {
            // Stop freezes animators where they are rather than resetting them; the next Play
            // restarts them from the start of their state.
            animator.speed = 0.0f;
        }

        // パーティクルシステムを再生停止
        foreach (var ps in GetParticleSystems()) {
            ps.Stop();
        }
    }


    // 状態クリア
    public override void Clear()
    {
        // パーティクルシステムをクリア
        foreach (var ps in GetParticleSystems()) {
            // Only particles are cleared; animator state is left as it is.
            ps.Clear();
        }
    }


    // 再生確認
    public override bool IsPlaying()
    {
        return !IsFinished();
    }


    // 再生終了確認
    public override bool IsFinished()
    {
        // パーティクルシステムの再生終了確認
        foreach (var ps in GetParticleSystems()) {
            // A looping particle system never ends, so the effect counts as running for as long as
            // one loops.
            if (ps.loop) {
                return false;
            }
            if (ps.isPlaying) {
                return false;
            }
        }

        // アニメーター終了
        foreach (var animator in GetAnimators()) {
            var state = animator.GetCurrentAnimatorStateInfo(0);
            if (state.loop) {
                return false;
            }
            // normalizedTime reaches 1 at the end of a non-looping state, e.g. 0.5 halfway
            // through, so anything below 1 is still playing.
            if (state.normalizedTime < 1.0f) {
                return false;
            }
        }

        // Also reached at once when there are no animators and no particle systems at all.
        return true;
    }


    // エフェクトの準備完了確認
    public override bool IsReady()
    {
        return true;
    }


    // 色設定
    public override void SetColor(Color color)
    {
        foreach (var renderer in GetRenderers()) {
            // A MaterialPropertyEditor is built per renderer with needCopy set, and Apply is
            // called after the main color is set.
            const bool needCopy = true;
            MaterialPropertyEditor editor = new MaterialPropertyEditor(renderer, needCopy);
            editor.SetMainColor(color);
            editor.Apply();
        }
    }


    // 色設定
    public override void SetColor(int index, Color color)
    {
        // index addresses the cached renderer array; a value outside 0 to Length minus 1 throws
        // IndexOutOfRangeException.
        var renderer = GetRenderers()[index];
        const bool needCopy = true;
        MaterialPropertyEditor editor = new MaterialPropertyEditor(renderer, needCopy);
        editor.SetMainColor(color);
        editor.Apply();
    }


    // 有効状態設定
    public override void SetEnabled(bool b)
    {
        // アニメーター
        foreach (var animator in GetAnimators()) {
            // Disabling the component itself as well means Unity stops calling Update, so no
            // finish callback or auto destroy happens while it is off.
            animator.enabled = b;
        }

        // レンダラー
        foreach (var renderer in GetRenderers()) {
            renderer.enabled = b;
        }

        // 自分
        enabled = b;
    }


    // 有効状態確認
    public override bool IsEnabled()
    {
        return enabled;
    }

    // 起動状態設定
    public override void SetActive(bool b)
    {
        // Unlike SetEnabled, this activates or deactivates the whole GameObject with all its
        // children.
        gameObject.SetActive(b);
    }


    // 起動状態確認
    public override bool IsActive()
    {
        return gameObject.activeSelf;
    }


    // レイヤー設定
    public override void SetLayer(int layer)
    {
        // レンダラー
        foreach (var renderer in GetRenderers()) {
            // Only GameObjects that carry a renderer change layer; the root keeps its own layer
            // unless it has a renderer itself.
            renderer.gameObject.layer = layer;
        }
    }


    // ソートオーダー設定
    public override void SetOrderInLayer(int order)
    {
        // レンダラー
        foreach (var renderer in GetRenderers()) {
            renderer.sortingOrder = order;
        }
    }


    // ソートレイヤーID設定
    public override void SetSortingLayerId(int id)
    {
        // レンダラー
        foreach (var renderer in GetRenderers()) {
            renderer.sortingLayerID = id;
        }
    }


    // 透明属性有効状態設定
    public override void SetAlphaEnabled(bool b)
    {
        // A call with the current state does nothing, so a shader is never given the suffix twice.
        if (_isAlphaEnabled == b) {
            return;
        }

        if (b) {
            // 透明属性 ON
            foreach (var renderer in GetRenderers()) {
                // This works on per-renderer material copies, so the shader change affects this
                // effect only.
                foreach (var material in GetRendererMaterials(renderer)) {
                    // 名前チェック
                    string shaderName = material.shader.name;
                    // Shaders already named with the suffix are skipped; others look up the same
                    // name plus "Alpha", e.g. "Fx/Add" becomes "Fx/AddAlpha".
                    if (CharCode.EndsWith(shaderName, "Alpha")) {
                        continue;
                    }

                    // 透明属性付きのシェーダー取得
                    Shader shader = ShaderManager.Find(shaderName + "Alpha");
                    // When no such shader is found the material keeps its shader, yet the state
                    // below is still recorded as changed.
                    if (shader != null) {
                        // 通常シェーダーを透明属性付きに変更
                        material.shader = shader;
                    }
                }
            }
        }
        else {
            // 透明属性 OFF
            foreach (var renderer in GetRenderers()) {
                foreach (var material in GetRendererMaterials(renderer)) {
                    // 名前チェック
                    string shaderName = material.shader.name;
                    // Only names ending in "Alpha" are reverted; the five characters of that
                    // suffix are cut off, so "Fx/AddAlpha" turns back into "Fx/Add".
                    if (!CharCode.EndsWith(shaderName, "Alpha")) {
                        continue;
                    }

                    // 通常シェーダー取得
                    shaderName = shaderName.Remove(shaderName.Length - 5, 5);
                    Shader shader = ShaderManager.Find(shaderName);
                    if (shader != null) {
                        // 透明属性付きのシェーダーを通常に変更
                        material.shader = shader;
                    }
                }
            }
        }

        _isAlphaChanged = true;
        _isAlphaEnabled = b;
    }


    // レンダラーのマテリアル配列を取得するビュー関数
    private Material[] GetRendererMaterials(Renderer renderer)
    {
        // Unity's materials property hands back per-renderer instances, and OnDestroy relies on
        // this when it destroys them.
        return renderer.materials;
    }


    // スケール設定
    public override void SetScale(Vector3 scale)
    {
        // スケールを変更
        selfTransform.localScale = scale;

        // パーティクル拡大率
        float nextScale = scale.x;
        // Only scale.x drives particle size; y and z change the transform but not startSize.
        if (_prevScale == nextScale) {
            return;
        }

        // Example: previous 2 and next 3 give a ratio of 1.5, so a startSize of 0.4 becomes 0.6;
        // setting 2 again multiplies by 2/3 and restores 0.4.
        float ratio = nextScale / _prevScale;
        foreach (var ps in GetParticleSystems()) {
            ps.startSize *= ratio;
        }

        _prevScale = nextScale;
    }


    // 再生速度変更
    public override void SetSpeed(float speed)
    {
        // パーティクルシステムは旧バージョンのプロパティ
        foreach (var ps in GetParticleSystems()) {
            // playbackSpeed is the legacy particle property; Play and Pause(false) later reset
            // animator speed but never touch this value.
            ps.playbackSpeed = speed;
        }

        // アニメーターはアニメーターコンポーネント
        foreach (var animator in GetAnimators()) {
            animator.speed = speed;
        }
    }


    //--------------------------------
    // Unity メソッド
    //--------------------------------
    // Awake メソッド
    protected void Awake()
    {
        // Cached here because SetScale writes through selfTransform.
        selfTransform = gameObject.transform;
    }


    // Destroy メソッド
    protected void OnDestroy()
    {
        // Dropping the subscribers keeps handlers from being reached through this destroyed
        // component.
        EffectFinished = null;

        // 透明属性変更を戻す
        if (_isAlphaChanged) {
            _isAlphaChanged = false;
            foreach (var renderer in GetRenderers()) {
                // Child renderers may already be destroyed, which Unity's null check reports as
                // null.
                if (renderer != null) {
                    foreach (var material in renderer.materials) {
                        // Destroys the material instances held by each renderer, including those
                        // whose shaders were swapped for alpha.
                        DestroyImmediate(material);
                    }
                }
            }
        }
    }


    // Update メソッド
    protected void Update()
    {
        // Runs every frame, so while the effect stays finished the callback fires again each frame
        // until the object is destroyed or disabled.
        if (IsFinished()) {
            if (EffectFinished != null) {
                EffectFinished(this);
            }
            if (IsAutoDestroy()) {
                // Object.Destroy is deferred to the end of the frame, so the rest of this frame
                // still runs.
                EffectManager.DestroyEffect(this);
            }
        }
    }


    //--------------------------------
    // ゲッター
    //--------------------------------
    // アニメーター配列を取得する
    private Animator[] GetAnimators()
    {
        if (_animators == null) {
            // GetComponentsInChildren searches this GameObject too and, by default, skips inactive
            // children.
            _animators = GetComponentsInChildren<Animator>();
        }
        return _animators;
    }


    // レンダラー取得
    private Renderer[] GetRenderers()
    {
        if (_renderers == null) {
            _renderers = GetComponentsInChildren<Renderer>();
        }
        return _renderers;
    }


    // パーティクルシステム取得
    private ParticleSystem[] GetParticleSystems()
    {
        if (_particleSystems == null) {
            _particleSystems = GetComponentsInChildren<ParticleSystem>();
        }
        return _particleSystems;
    }

} // class AnimatorEffect

} // namespace Briletro
