/*
 * Drives one card battle session as a per-frame state machine that moves from Load to Init to
 * Update to Release and back to Null. Start builds the UI observer on the fourth canvas, the two
 * resource loaders and the game object, requests both loads and enters Load. Each Update call then
 * runs the handler for the current state. StateLoad waits for both loaders and builds alpha-split
 * materials, StateInit starts the game, StateUpdate ticks it until it reports finished, and
 * StateRelease tears everything down. Received battle events go straight to the game.
 */
using UnityEngine;

namespace Briletro {
	/// <summary>
	/// ブリムダス・アライアンストレードのゲームの処理
	/// </summary>
	/// @ingroup CardBattle
    public class AlstCardBattleMain : UIControllableObserverListner, IScene {
        /// <summary>
        /// Update walks these in declaration order after Start, and Null does nothing in Update.
        /// </summary>
        private enum StateId {
            Null, Load, Init, Update, Release
        }
        private StateId _state = StateId.Null;
        private UIControllableObserver _uiObserver;
        private LegacyUICreator _uiCreator;
        private FieldContext _fieldContext;

        private AlstCardBattleGame _alstCardBattleGame;
        private AlstCardResourceManager _resource;
        private AlstCardCommonUIResourceCache _alstCardCommonUIResourceCache;

        public AlstCardBattleMain() {
        }
        public void Destroy() {
            Release();
        }
        public void Update() {
            switch( _state ) {
            case StateId.Load: { StateLoad(); } break;
            case StateId.Init: { StateInit(); } break;
            case StateId.Update: { StateUpdate(); } break;
            case StateId.Release: { StateRelease(); } break;
            }
        }
        /// <summary>
        /// True both before Start and after StateRelease has run, since both leave the state at
        /// Null.
        /// </summary>
        public bool IsFinished() {
            return( _state == StateId.Null );
        }
        public void CalledChangedScreenSize() {
        }
        public void TotalizedEnableStatedChanged(bool enable) {
        }
        /// <summary>
        /// ゲームの開始
        /// </summary>
        public void Start(FieldContext fieldContext, LegacyUICreator uiCreator, UserData userData, SaveData saveData, MasterAlstCardData masterData, AlstCardBattleInviteData inviteData) {
            _fieldContext = fieldContext;
            _uiCreator = uiCreator;

            var canvas = UICanvasManager.getInstance().getCanvas( UICanvasManager.CanvasType.FourthCanvas );
            _uiObserver = new UIControllableObserver( canvas, this );
            UIGlobal.uiManager.instantiateAndAdd( _uiObserver );
            _resource = new AlstCardResourceManager();
            _alstCardCommonUIResourceCache = new AlstCardCommonUIResourceCache();
            _alstCardBattleGame = new AlstCardBattleGame( canvas, _uiCreator, _fieldContext, _resource, _alstCardCommonUIResourceCache, userData, saveData, masterData, inviteData );
            // Loading is only requested here. Completion is polled each frame in StateLoad, so the
            // state must be Load before the next Update.
            Load( saveData );
            SetState( StateId.Load );
        }
        /// <summary>
        /// ステート変更
        /// </summary>
        private void SetState( StateId id ) {
            _state = id;
        }
        /// <summary>
        /// ロード
        /// </summary>
        private void Load( SaveData saveData ) {
            _resource.Load( saveData );
            _alstCardCommonUIResourceCache.Load();
        }
        /// 読込ステート
        private void StateLoad() {
            // Returns without changing state until both loaders are ready, so this state repeats
            // across frames and materials are built only once every texture is available.
            if( !_resource.IsLoadEnd() ) { return; }
            if( !_alstCardCommonUIResourceCache.IsLoadEnd() ) { return; }
            _resource.CreateAlphaSplitMaterial( _uiCreator );
            _alstCardCommonUIResourceCache.CreateAlphaSplitMaterial( _uiCreator );
            SetState( StateId.Init );
        }
        /// 初期化 状態
        private void StateInit() {
            _alstCardBattleGame.Start();
            SetState( StateId.Update );
        }
        /// 更新状態
        private void StateUpdate() {
            // The finish check comes before the tick, so on the frame the game reports finished
            // its Update is not called again.
            if( _alstCardBattleGame.IsFinished() ) {
                SetState( StateId.Release );
            } else {
                _alstCardBattleGame.Update();
            }
        }
        /// 削除 状態
        private void StateRelease() {
            // Afterwards the state is Null, so later Update calls do nothing and IsFinished turns
            // true.
            Release();
            SetState( StateId.Null );
        }
        /// 削除
        private void Release() {
            // Each field is set to null after it is destroyed, so a second call, such as Destroy
            // after StateRelease, skips whatever is already released.
            if (_uiObserver != null) {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }
            if (_alstCardBattleGame != null) {
                _alstCardBattleGame.Destroy();
                _alstCardBattleGame = null;
            }
            if (_resource != null) {
                _resource.Destroy();
                _resource = null;
            }
            if (_alstCardCommonUIResourceCache != null) {
                _alstCardCommonUIResourceCache.Destroy();
                _alstCardCommonUIResourceCache = null;
            }
        }
        public void OnRecvAlstCardBattleEvent(AlstCardBattleEvent packet) {
            // Forwards the packet unchanged. The game object exists only from Start until Release.
            _alstCardBattleGame.OnRecvAlstCardBattleEvent(packet);
        }
    }
}
