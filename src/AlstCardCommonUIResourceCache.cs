/*
 * Loads five shared UI textures for the card battle and reports when all are ready. It builds
 * alpha-split materials for two of the pairs and hands the textures out by fixed slot until
 * Destroy unloads them. Load must run before IsLoadEnd, CreateAlphaSplitMaterial, the getters or
 * Destroy, because the slot array is only created there.
 */
using System;
using UnityEngine;

namespace Briletro {
    /// <summary>
    /// 共通するレイアウトデータの管理
    /// </summary>
	/// @ingroup CardBattle
    public class AlstCardCommonUIResourceCache {
        /// <summary>
        /// Slot order is fixed by Load: 0 and 1 form a texture and alpha pair, and 2 and 3 form
        /// another. Slot 4 stands alone. The getters and CreateAlphaSplitMaterial depend on these
        /// exact indexes.
        /// </summary>
        private IResource[] _resource;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AlstCardCommonUIResourceCache() {
        }
        /// <summary>
        /// ロード
        /// </summary>
        public void Load() {
            _resource = new IResource[5];
            _resource[0] = ResourceManager.Load( "ui/106_alst_card" );
            _resource[1] = ResourceManager.Load( "ui/106_alst_card_a" );
            _resource[2] = ResourceManager.Load( "ui/106_card_f" );
            _resource[3] = ResourceManager.Load( "ui/106_card_a" );
            _resource[4] = ResourceManager.Load( "ui/106_alst_card_frame_a" );
        }

        /// <summary>
        /// ロードの終了を取得
        /// </summary>
        /// <returns>ロードの終了を取得</returns>
        public bool IsLoadEnd() {
            // Returns false as soon as one slot is not ready, so the caller polls it each frame
            // until all five report ready.
            for( int i = 0; i < _resource.Length; i++ ) {
                if( !_resource[i].IsReady() ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// アルファ分割したマテリアルを作る
        /// </summary>
        public void CreateAlphaSplitMaterial(LegacyUICreator uiCreator) {
            // Slots 0 and 1, then slots 2 and 3, are joined as texture and alpha. Slot 4 gets no
            // material and is only returned as loaded by GetAlstCardFrameAlphaResource. The as
            // casts give null for an asset that is not a Texture.
            Texture texture = _resource[0].GetResource() as Texture;
            Texture alphaTexture = _resource[1].GetResource() as Texture;
            UIResource.addAlphaSplitMaterial( texture, alphaTexture, uiCreator );
            Texture fTexture = _resource[2].GetResource() as Texture;
            Texture fAlphaTexture = _resource[3].GetResource() as Texture;
            UIResource.addAlphaSplitMaterial( fTexture, fAlphaTexture, uiCreator );
        }

        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <returns>ロードしたリソースを取得</returns>
        public UnityEngine.Object GetAlstCardCommonResource() {
            return _resource[0].GetResource();
        }
        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <returns>ロードしたリソースを取得</returns>
        public UnityEngine.Object GetAlstCardBackResource() {
            return _resource[2].GetResource();
        }
        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <returns>ロードしたリソースを取得</returns>
        public UnityEngine.Object GetAlstCardAlphaResource() {
            return _resource[3].GetResource();
        }
        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <returns>ロードしたリソースを取得</returns>
        public UnityEngine.Object GetAlstCardFrameAlphaResource() {
            return _resource[4].GetResource();
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Destroy() {
            // Unloads every slot that Load filled. The array itself is kept and its entries are
            // not set to null.
            for( int i = 0; i < _resource.Length; i++ ) {
                ResourceManager.UnloadImmidiate( _resource[i] );
            }
        }
    }
}
