/*
 * Runs the blackjack minigame as a scene through a state machine: Load, then Init, then Update,
 * then Release, and finally Null. Start creates the BlackjackGame and a UI observer on the
 * minigame canvas and begins loading. Each Update call advances one state. The scene reports
 * finished once it has released its objects and returned to Null. Screen-size changes and server
 * events are forwarded to the game.
 */
using UnityEngine;

namespace Briletro
{
	public class BlackjackMain : UIControllableObserverListner , IScene
	{
		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		}
		/// <summary>
		/// The default value is Null, so IsFinished also returns true before Start has been called.
		/// </summary>
		private StateId _state;
		private BlackjackGame _blackjackGame;
		private UIControllableObserver _uiObserver;
		public BlackjackMain()
		{
		}
		private void SetState( StateId id )
		{
			_state	= id;
		}

		public void CalledChangedScreenSize()
		{
			_blackjackGame.CalledChangedScreenSize();
		}

		public void TotalizedEnableStatedChanged( bool enable )
		{
			// nop
		}

		public void Destroy()
		{
			Release();
		}
		public bool IsFinished()
		{
			return _state == StateId.Null;
		}
		public void Update()
		{
			switch( _state )
			{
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
		/// <summary>
		/// Start must run before Update. It begins loading, and StateLoad then polls for completion
		/// once per frame.
		/// </summary>
		public void Start(FieldContext fieldContext, LegacyUICreator uiCreator, UserData userData, SaveData saveData, FieldResource fieldResource)
		{
			_blackjackGame = new BlackjackGame(fieldContext,
				UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), uiCreator, userData, saveData, fieldResource);
			_uiObserver = new UIControllableObserver(
				UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), this);
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);
			_blackjackGame.Load();
			SetState(StateId.Load);
		}
		private void StateLoad()
		{
			// Loading is asynchronous, so this state simply waits until a later frame.
			if (_blackjackGame.IsLoadEnd() == false)
			{
				return;
			}
			_blackjackGame.LoadEnd();
			SetState(StateId.Init);
		}
		private void StateInit()
		{
			_blackjackGame.Start();
			SetState(StateId.Update);
		}
		private void StateUpdate()
		{
			_blackjackGame.Update();
			if (_blackjackGame.IsFinished())
			{
				SetState(StateId.Release);
			}
		}
		private void StateRelease()
		{
			Release();
			SetState(StateId.Null);
		}
		/// <summary>
		/// Each reference is checked for null and then cleared, so Destroy and StateRelease can
		/// both call this without freeing anything twice.
		/// </summary>
		private void Release()
		{
			if (_blackjackGame != null)
			{
				_blackjackGame.Destroy();
				_blackjackGame.DestroyFade();
				_blackjackGame = null;
			}
			if (_uiObserver != null)
			{
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}
		}

		public void OnRecvCasinoBlackjackEvent(CasinoBlackjackEvent packet)
		{
			_blackjackGame.OnRecvCasinoBlackjackEvent(packet);
		}

		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			_blackjackGame.OnRecvInventoryUpdateEvent(packet);
		}
	}
}
