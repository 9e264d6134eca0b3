using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// カットシーンスクリプトのシングルトン（このクラスは外部で利用しないので外部クラスからはCutsceneScriptServiceを使用すること）
    /// </summary>
    public static class CutsceneScriptSingleton
    {
        /// <summary>
        /// カットシーンプレイヤー
        /// </summary>
        public static CutscenePlayer instance;
    }
}
