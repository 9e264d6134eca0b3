/*
 * Caches Shader.Find results by name so that repeated lookups skip the engine search. Initialize
 * and Terminate both empty the cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
// シェーダー管理。名前で引いたシェーダーを覚えておく
public static class ShaderManager
{
    private static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

    public static void Initialize()
    {
        _shaders.Clear();
    }

    public static void Terminate()
    {
        _shaders.Clear();
    }

    // 見つからなければ null
    public static Shader Find(string name)
    {
        Shader shader;
        if (!_shaders.TryGetValue(name, out shader)) {
            shader = Shader.Find(name);
            // A null result is not cached, so a missing shader is searched for again on every
            // call.
            if (shader != null) {
                _shaders.Add(name, shader);
            }
        }
        return shader;
    }
}
} // namespace Briletro
