/*
 * Loads the card battle's own assets in one of two modes. A full load takes five card images, two
 * language-dependent localize textures and two effects, and the other mode takes the card images
 * only. The _isOnlyCardResource flag set by the chosen Load method decides which groups IsLoadEnd
 * waits for and whether a material is built. It also decides whether the localize and effect
 * getters return anything and which groups Destroy unloads. One Load method must run first,
 * because every array starts with empty slots.
 */
using System;
using UnityEngine;

namespace Briletro {
    /// <summary>
    /// カード用リソース管理
    /// </summary>
	/// @ingroup CardBattle
    public class AlstCardResourceManager {
        private const int CardResourceNum = 5;
        /// <summary>
        /// True after LoadOnlyCardResource and false after Load. In the true case the localize and
        /// effect arrays are never filled, which is why each method that touches them checks this
        /// first.
        /// </summary>
        private bool _isOnlyCardResource;
        private IResource[] _resource = new IResource[CardResourceNum];
        private IResource[] _localizeResource = new IResource[2];
        private IResource[] _effectResource = new IResource[2];

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AlstCardResourceManager() {
        }
        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="saveData">セーブデータ</param>
        public void Load( SaveData saveData ) {
            _isOnlyCardResource = false;
            for( int i = 0; i < CardResourceNum; i++ ) {
                // Slot i loads the asset numbered i + 1, so slots 0 to 4 hold images 1 to 5.
                // GetAlstCardResource relies on this offset.
                _resource[i] = ResourceManager.Load( "ui/103jobicon2_" + (i + 1) );
            }
            // The path is built from the saved language setting, so both localize textures come
            // from the same language.
            _localizeResource[0] = ResourceManager.Load( saveData.GetLanguagePath( "ui/", "015_localize" ) );
            _localizeResource[1] = ResourceManager.Load( saveData.GetLanguagePath( "ui/", "015_localize_a" ) );
            _effectResource[0] = ResourceManager.Load( "effects/system_casino_4" );
            _effectResource[1] = ResourceManager.Load( "effects/system_casino_5" );
        }
        /// <summary>
        /// カードリソースのみのロード
        /// </summary>
        public void LoadOnlyCardResource() {
            _isOnlyCardResource = true;
            for( int i = 0; i < CardResourceNum; i++ ) {
                _resource[i] = ResourceManager.Load( "ui/103jobicon2_" + (i + 1) );
            }
        }
        /// <summary>
        /// ロードの終了を取得
        /// </summary>
        /// <returns>ロードの終了を取得</returns>
        public bool IsLoadEnd() {
            for( int i = 0; i < _resource.Length; i++ ) {
                if( !_resource[i].IsReady() ) {
                    return false;
                }
            }
            // カードのリソースだけのロードならここで、true
            if( _isOnlyCardResource ) {
                return true;
            }
            // Card images are checked in both modes, but the localize and effect groups are only
            // checked after a full Load.
            for( int i = 0; i < _localizeResource.Length; i++ ) {
                if( !_localizeResource[i].IsReady() ) {
                    return false;
                }
            }
            for( int i = 0; i < _effectResource.Length; i++ ) {
                if( !_effectResource[i].IsReady() ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// アルファ分割したマテリアルを作る
        /// </summary>
        public void CreateAlphaSplitMaterial(LegacyUICreator uiCreator) {
            if (_isOnlyCardResource) {
                return;
            }
            Texture texture = _localizeResource[1].GetResource() as Texture;
            Texture alphaTexture = _localizeResource[0].GetResource() as Texture;
            // Slot 0 goes in as the first argument and slot 1 as the second, in the same order as
            // the localize and localize_a paths in Load.
            UIResource.addAlphaSplitMaterial( alphaTexture, texture, uiCreator );
        }

        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <param name="imageID">画像ID。1～5の値</param>
        /// <returns>リソース</returns>
        public UnityEngine.Object GetAlstCardResource( int imageID ) {
            // imageID is 1-based. For example, 3 returns slot 2, which was loaded with path suffix
            // 3, while 0 or 6 returns null instead of throwing.
            if( imageID < 1 || CardResourceNum < imageID ) {
                return null;
            }
            return _resource[imageID-1].GetResource();
        }
        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <returns>ロードしたリソース</returns>
        public UnityEngine.Object GetAlstCardLocalizeResource() {
            if( _isOnlyCardResource ) {
                return null;
            }
            return _localizeResource[0].GetResource();
        }
        /// <summary>
        /// ロードしたリソースを取得
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>ロードしたリソース</returns>
        public UnityEngine.Object GetAlstCardEffectResourceByIndex( int index ) {
            if( _isOnlyCardResource ) {
                return null;
            }
            // Valid indexes are 0 and 1, for the two effects in the order Load requested them. Any
            // other index returns null.
            if( index < 0 || _effectResource.Length <= index ) {
                return null;
            }
            return _effectResource[index].GetResource();
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Destroy() {
            // Card images are unloaded in both modes. The early return then stops after a
            // card-only load, because the other groups were never filled.
            for( int i = 0; i < _resource.Length; i++ ) {
                ResourceManager.UnloadImmidiate( _resource[i] );
            }
            if( _isOnlyCardResource ) {
                return;
            }
            for( int i = 0; i < _localizeResource.Length; i++ ) {
                ResourceManager.UnloadImmidiate( _localizeResource[i] );
            }
            for( int i = 0; i < _effectResource.Length; i++ ) {
                ResourceManager.UnloadImmidiate( _effectResource[i] );
            }
        }
    }
}
