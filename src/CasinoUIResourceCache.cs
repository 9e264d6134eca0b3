/*
 * Loads two UI textures and their two alpha textures: one pair of general casino art and one pair
 * chosen by the save data's language. The base textures are exposed by Type. After loading
 * finishes, CreateAlphaSplitMaterial registers each base texture with its alpha partner through
 * UIResource. Destroy releases those registrations before unloading all four resources.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// カジノ用のキャッシュ
    /// </summary>
    public class CasinoUIResourceCache
    {
        /// <summary>
        /// Values double as array slots; Num is the distance from a base texture to its alpha
        /// partner.
        /// </summary>
        public enum Type
        {
            Casino,
            Localize,
            Num,
        }

        /// <summary>
        /// Slots 0 and 1 hold base textures and slots 2 and 3 their alpha textures, so base slot t
        /// pairs with slot Num+t.
        /// </summary>
        private IResource[] _resource = new IResource[4];

        /// <summary>
        /// ロードする
        /// </summary>
        public void Load(SaveData saveData)
        {
            _resource[0] = ResourceManager.Load("ui/015_casino");
            // The language path is resolved once, at load time; a later language change reaches
            // this cache only through a new Load.
            _resource[1] = ResourceManager.Load(saveData.GetLanguagePath("ui/", "015_localize"));
            _resource[2] = ResourceManager.Load("ui/015_casino_a");
            _resource[3] = ResourceManager.Load(saveData.GetLanguagePath("ui/", "015_localize_a"));
        }

        /// <summary>
        /// ロードが終了したかどうか
        /// </summary>
        public bool IsLoadEnd()
        {
            // 全部をチェックする
            for (int i = 0; i < _resource.Length; i++)
            {
                if (!_resource[i].IsReady())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 破棄する
        /// </summary>
        public void Destroy()
        {
            // 全部をチェックする
            for (int i = 0; i < _resource.Length; i++)
            {
                // Only the two base textures are registered by CreateAlphaSplitMaterial, so only
                // they are released here.
                if (i < 2)
                {
                    Texture texture = _resource[i].GetResource() as Texture;
                    UIResource.releaseAlphaSplitMaterial(texture);
                }
                ResourceManager.UnloadImmidiate(_resource[i]);
            }
        }

        /// <summary>
        /// カジノのリソースを取得する
        /// </summary>
        public UnityEngine.Object GetResource(Type type)
        {
            // Casino and Localize return base textures; passing Num returns the casino alpha
            // texture in slot 2.
            return _resource[(int)type].GetResource();
        }

        /// <summary>
        /// AlphaSplitマテリアルを作成する
        /// </summary>
        public void CreateAlphaSplitMaterial(LegacyUICreator uiCreator)
        {
            // Num+Casino is slot 2 and Num+Localize is slot 3.
            Texture textureAlpha1 = _resource[(int)Type.Num + (int)Type.Casino].GetResource() as Texture;
            Texture textureAlpha2 = _resource[(int)Type.Num + (int)Type.Localize].GetResource() as Texture;
            Texture textureBase1 = _resource[(int)Type.Casino].GetResource() as Texture;
            Texture textureBase2 = _resource[(int)Type.Localize].GetResource() as Texture;
            UIResource.addAlphaSplitMaterial(textureBase1, textureAlpha1, uiCreator);
            UIResource.addAlphaSplitMaterial(textureBase2, textureAlpha2, uiCreator);
        }
    }
}
