/*
 * Runs one roulette scene as a small state machine that a caller ticks through Update. Start
 * builds the RouletteGame and a UI observer, begins loading and enters Load. Each Update then
 * moves Load to Init once loading ends, Init to Update, and Update to Release when the game
 * reports it is finished. The state then returns to Null and IsFinished turns true. Release tears
 * down the game and the observer, and Destroy reaches it too.
 */
using UnityEngine;

namespace Briletro
{
    public class RouletteMain : UIControllableObserverListner, IScene 
	{
		enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release
		}

		/// <summary>
		/// Defaults to Null, so before Start, Update does nothing and IsFinished already returns
		/// true.
		/// </summary>
		StateId	 _state;
		RouletteGame _rouletteGame;

	    UIControllableObserver _uiObserver;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RouletteMain() 
		{
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy() 
		{
			Release();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update() 
		{
			// Null matches no case, so a finished scene ignores further Update calls.
			switch (_state) 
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
		/// 終了
		/// </summary>
		public bool IsFinished() 
		{
			return StateId.Null == _state;
		}

		public void CalledChangedScreenSize()
		{
			if (null != _rouletteGame)
			{
				_rouletteGame.LocateObjects();
			}
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
		}

		/// <summary>
		/// スタート
		/// </summary>
		public void Start(FieldContext fieldContext, LegacyUICreator uiCreator, UserData userData, SaveData saveData) 
		{
			_rouletteGame = new RouletteGame(fieldContext, uiCreator, userData, saveData);
			_uiObserver = new UIControllableObserver( UICanvasManager.getInstance().getCanvas(UICanvasId.Back3DCmnUI), this );
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

			Load();

			SetState(StateId.Load);
		}

		/// <summary>
		/// ステート設定
		/// </summary>
		private void SetState(StateId id) 
		{
			_state = id;
		}

		private void Load()
		{
			// 必要なオブジェクトのロード......
			_rouletteGame.Load();
		}
		private void StateLoad()
		{
			// Polled every frame; LoadEnd and the game's Start run once, on the first frame in
			// which loading reports done.
			if (_rouletteGame.IsLoadEnd())
			{
				_rouletteGame.LoadEnd();
				_rouletteGame.Start();

				SetState(StateId.Init);
			}
		}

		/// <summary>
		/// イニシャライズ
		/// </summary>
		private void StateInit() 
		{
			_rouletteGame.Init();
			
			SetState(StateId.Update);
		}

		/// <summary>
		/// アップデート
		/// </summary>
		private void StateUpdate() 
		{
			if (_rouletteGame.IsFinished())
			{
				SetState(StateId.Release);
			}
			else
			{
				_rouletteGame.Update();
			}
		}

		/// <summary>
		/// リリース
		/// </summary>
		private void StateRelease() 
		{
			Release();
			SetState(StateId.Null);
		}

		/// <summary>
		/// 解放
		/// </summary>
		private void Release() 
		{
			// Both null checks let Release run twice, from StateRelease and then from Destroy,
			// without touching freed objects.
			if (null != _rouletteGame)
			{
				_rouletteGame.Destroy();
				_rouletteGame.DestroyFade();
				_rouletteGame = null;
			}
		
			if (_uiObserver != null)
			{
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}
		}

	    public void OnRecvCasinoRouletteEvent(CasinoRouletteEvent packet)
		{
			_rouletteGame.OnRecvCasinoRouletteEvent(packet);
        }

		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			_rouletteGame.OnRecvInventoryUpdateEvent(packet);
		}
	}
}
