/*
 * Wraps BondAutoRecruitmentMenu as a scene. The states move Load → Init → Update → Release → Null,
 * with each step taken on a later Update call. Init creates a UIControllableObserver on the WINDOW
 * canvas and starts the menu with confirmation enabled. Network events are forwarded to the menu,
 * and when the menu finishes the scene locks controls, releases the observer and the menu, and
 * reports finished.
 */
using UnityEngine;

namespace Briletro {
	public class BondAutoRecruitmentMenuMain : UIControllableObserverListner , IScene {
		//=========================================================================
		// state method
		//=========================================================================

		//==============================================
		private enum StateId {
			Null,
			Load,
			Init,
			Update,
			Release,
		};
		private StateId _state = StateId.Null;
		private FieldContext _fieldContext = null;
		private UIControllableObserver _uiObserver = null;
		private BondAutoRecruitmentMenu _bondAutoRecruitmentMenu = null;

		//==============================================
		// construction destruction method
		//==============================================
		public BondAutoRecruitmentMenuMain() {
			DebugGCWatcher.Register( this );
		}
		public void Start( FieldContext fieldContext ) {
			_fieldContext = fieldContext;
			SetState( StateId.Load );
		}
		public void Destroy() {
			// Release checks each field for null, so Destroy can be called in any state.
			Release();
		}

		//==============================================
		// action method
		//==============================================
		public void Update() {
			switch( _state ) {
			case StateId.Load:
				StateLoad();
				break;
			case StateId.Init:
				StateInit();
				break;
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.Release:
				StateRelease();
				break;
			}
		}
		public bool IsFinished() {
			return( _state == StateId.Null );
		}
		public void TotalizedEnableStatedChanged( bool enable ) {
		}
		/// <summary>
		/// Every case is empty, so screen size changes have no effect.
		/// </summary>
		public void CalledChangedScreenSize() {
            switch( _state ) {
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;
			default:
				break;
            }
		}

		//==============================================
		// method
		//==============================================
		public void OnRecvAutoBondInviteEvent( AutoBondInviteEvent packet ) {
			// The menu exists only after Init; a packet forwarded before that throws a
			// NullReferenceException.
			_bondAutoRecruitmentMenu.OnRecvAutoBondInviteEvent( packet );
		}
		public void OnRecvBondMyListEvent( BondMyListEvent packet ) {
			_bondAutoRecruitmentMenu.OnRecvBondMyListEvent( packet );
		}
		public void OnRecvBondConfirmEvent( BondConfirmEvent packet ) { 
			_bondAutoRecruitmentMenu.OnRecvBondConfirmEvent( packet );
		}

		//==============================================
		// sub method
		//==============================================
		private void SetState( StateId state ) {
			// Only entering Load runs an entry action; Init is run by StateInit on the next Update
			// instead.
			_state = state;

			// 次の初期化.
			switch( _state ) {
			case StateId.Load:
				Load();
				break;
			}
		}

		//==============================================
		// load or init or release method
		//==============================================
		private void Load() {
		}
		private void Init() {
			UICanvas uiCanvas = UICanvasManager.getInstance().getCanvas( UICanvasId.WINDOW );
			_uiObserver = new UIControllableObserver( uiCanvas , this );
            UIGlobal.uiManager.instantiateAndAdd( _uiObserver );
			_bondAutoRecruitmentMenu = new BondAutoRecruitmentMenu();
			// Passing true makes the menu ask before it requests an auto bond invite.
			_bondAutoRecruitmentMenu.Start( _fieldContext , true , _uiObserver );
			SetState( StateId.Update );
		}
		private void Release() {
			if( _uiObserver!=null ) {
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}
			if( _bondAutoRecruitmentMenu!=null ) {
				_bondAutoRecruitmentMenu.Destroy();
				_bondAutoRecruitmentMenu = null;
			}
		}

		//==============================================
		// State
		//==============================================
		void StateLoad() {
			// Load finishes at once, but Init still waits one Update call.
			SetState( StateId.Init );
		}
		void StateInit() {
			Init();
		}
		void StateUpdate() {
			// 絆申請メニュー.
			_bondAutoRecruitmentMenu.Update();
			// The menu's Update runs first, so a dialog answer that finishes it is noticed in the
			// same frame.
			if( _bondAutoRecruitmentMenu.IsFinished() ) {
				// ルートメニューに戻る.
				BackRootMenu();
			}
		}
		void StateRelease() {
			Release();
			SetState( StateId.Null );
		}

		//==============================================
		// dialog method
		//==============================================
		private void BackRootMenu() {
			// Controls are locked now because the observer is destroyed only on the next Update,
			// in StateRelease.
			_uiObserver.setEnableControl( false );
			// ルートメニューに戻る.
			SetState( StateId.Release );
		}
	}
}
