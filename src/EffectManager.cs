/*
 * Creates an effect either by instantiating a prefab and attaching AnimatorEffect, or, with no
 * prefab, by attaching NullEffect to a new empty GameObject. An effect is destroyed together with
 * its whole GameObject.
 */
using System.Diagnostics;

// エフェクト管理
namespace Briletro
{
public static class EffectManager
{
    //--------------------------------
    // 初期化／終了
    //--------------------------------
    public static void Initialize()
    {
    }


    // 終了
    public static void Terminate()
    {
    }


    //--------------------------------
    // 更新
    //--------------------------------
    // 更新
    [Conditional("_DEBUG")]
    public static void Update()
    {
    }


    //--------------------------------
    // エフェクト生成
    //--------------------------------
    // エフェクト生成
    public static IEffect CreateEffect(UnityEngine.Object prefab)
    {
        IEffect effect;
        if (prefab != null) {
            // The prefab must be a GameObject; for any other Object type the as-cast yields null
            // and AddComponent then throws.
            UnityEngine.GameObject go = UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject;
            effect = go.AddComponent<AnimatorEffect>();
        }
        else {
            UnityEngine.GameObject go = new UnityEngine.GameObject();
            effect = go.AddComponent<NullEffect>();
        }
        return effect;
    }


    //--------------------------------
    // エフェクト破棄
    //--------------------------------
    // エフェクト破棄
    public static void DestroyEffect(IEffect effect)
    {
        if (effect != null) {
            // The whole GameObject goes, at the end of the frame; a null effect is ignored.
            UnityEngine.Object.Destroy(effect.gameObject);
        }
    }


    // デバッグダンプリスト情報出力
    [Conditional("_DEBUG")]
    public static void Dump()
    {
    }

} 
} // namespace Briletro
