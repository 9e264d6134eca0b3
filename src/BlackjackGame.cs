/*
 * Runs the client side of a blackjack minigame as a state machine, with the server deciding every
 * deal, hit, stand and payout. The owner calls the constructor, then Load, polls IsLoadEnd until
 * it returns true, then calls LoadEnd and Start, and after that calls Update once per frame until
 * IsFinished returns true. Player input and the automatic dealer send requests through the field
 * send buffer. Server replies come back through OnRecvCasinoBlackjackEvent, which add cards and
 * change _blackjackStateId. The Update handlers and the reply handlers share _lockControl, which
 * stops a second request from going out before the first is answered, and _alertType, which lets
 * only one popup show at a time.
 */
using UnityEngine;

namespace Briletro
{
	public class BlackjackGame
	{
		/// <summary>
		/// Holding the bet button starts repeating bets only once the pushing time is greater than
		/// this value. It uses the same units as GetPushingTime.
		/// </summary>
		private const float StartLongPushTime = 1.0f;
		/// <summary>
		/// This is the smallest gap between repeated bets while the button is held. It is also the
		/// delay given to the first dealt player card and to each hit card.
		/// </summary>
		private const float IntervalForLongPush = 0.1f;

		/// <summary>
		/// The state starts as None, so IsFinished returns true until Start sets Enter. It returns
		/// true again after ReleaseWait finishes.
		/// </summary>
		BlackjackStateId _blackjackStateId = BlackjackStateId.None;
		BlackjackHand _playerHand;
		BlackjackHand _dealerHand;
		/// <summary>
		/// This flag is set when a hit or stand request is sent and when a hand busts. The turn
		/// handlers return early while it is set. It is cleared through the hands' callback, by a
		/// stand reply during the dealer turn, and by the judgment reply.
		/// </summary>
		bool _lockControl = false;
		/// <summary>
		/// This flag is true while the exit confirmation popup is open. While it is set, ExitMenu
		/// reads the popup result instead of the exit button.
		/// </summary>
		bool _bootExitPopup = false;

		UICanvas _uiCanvas;
		LegacyUICreator _uiCreator;
		FieldContext _fieldContext;
		UserData _userData;
		SaveData _saveData;
		FieldResource _fieldResource;

		CasinoCardResourceCache _casinoCardResource;
		CasinoBetChipResourceCache _casinoBetChipResource;
		IResource _blackjackTable;
		GameObject _blackjackTableModel;
		IResource _guideEffectResource;

		/// <summary>
		/// The table model is placed here. StateEnter also uses this point, nudged by -0.05 on z,
		/// as the camera focus.
		/// </summary>
		public static readonly Vector3 BLACKJACK_TABLE_POSITION = CasinoUtility.SecretRoomCenterPos + new Vector3(0.0f, 1.0f, 0.0f);

		UIFade _fade;
		LegacyUICasinoBetMenu _betMenu;
		LegacyUIBlackjackMainMenu _blackjackMainMenu;
		LegacyUIBlackjackChipPlace _blackjackChipPlace;
		LegacyUIRawImageButton _exitButton;
		UIPopupWindow _exitPopup;
		LegacyUICasinoMedalHeader _medalHeader;
		BlackjackResultEffectManager _effect;
		CasinoUIResourceCache _uiResource;
		UIPopupWindow _alert;
		LegacyUIRawImageButton _betButton;
		/// <summary>
		/// Holds the pushing time at which the last repeated bet fired. It is reset to zero
		/// whenever the bet button reports a push, so each new hold starts its repeat timing again.
		/// </summary>
		float _betTimeLastLongPush = 0.0f;
		UIWrapEffect _guideEffect;

		public enum AlertType
		{
			None = 0,
			Error,
			NotHaveMedal,
			NotEnoughMedal,
			CostOver,
			HaveMedalLimitOver,
			AllMedalLost,
		}

		/// <summary>
		/// While this is not None, an alert popup is up. ShowAlert then ignores new alerts and
		/// ExitMenu does nothing.
		/// </summary>
		AlertType _alertType = AlertType.None;

		/// <summary>
		/// Creates the fade overlay and starts a 0.5 fade-out at once. StateEnter waits until this
		/// fade stops playing before it builds the table UI.
		/// </summary>
		public BlackjackGame(FieldContext context, UICanvas uiCanvas, LegacyUICreator uiCreator, UserData userData, SaveData saveData, FieldResource fieldResource)
		{
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_fieldContext = context;
			_userData = userData;
			_saveData = saveData;
			_fieldResource = fieldResource;

			CreateFade();
			StartFadeOut(0.5f);
		}

		public bool IsFinished()
		{
			return _blackjackStateId == BlackjackStateId.None;
		}

		enum BlackjackStateId
		{
			None,
			Enter,
			Bet,
			Play,
			PlayWait,
			PlayerTurn,
			TurnChangeWait,
			DealerTurn,
			ResultWait,
			Result,
			ReplayCheck,
			UpdateToAlert,
			Exit,
			Release,
			ReleaseWait,
		}

		/// <summary>
		/// Runs the entry action of the new state and only then stores the id, so code called from
		/// an entry action still sees the old state. Entry actions run even when the same state is
		/// set again. States without a case, such as UpdateToAlert or Release, only change the id.
		/// </summary>
		void SetBlackjackState(BlackjackStateId id)
		{
			switch (id) {
				case BlackjackStateId.Enter:
					break;

				case BlackjackStateId.Bet:
					_blackjackMainMenu.SetMenuMode(LegacyUIBlackjackMainMenu.MenuMode.Bet);
					// Chips are already on the table when this state is re-entered after a
					// NotEnoughMedal alert has set the bet to all held medals. In that case the
					// menu and chips show. With no chips, the bet-button image and the guide
					// effect show instead.
					if (0 < _blackjackChipPlace.GetBetMedalCost()) {
						_blackjackMainMenu.SetVisiable(true);
						_blackjackChipPlace.SetVisiable(true);
					} else {
						_blackjackMainMenu.SetVisiable(false);
						_betButton.baseImage.SetActive(true);
						_guideEffect.resume();
					}
					_betMenu.SetVisiable(true);
					_betButton.SetActive(true);
					break;

				// The cards from the play reply were added just before this state is set, so this
				// call schedules their deal animations.
				case BlackjackStateId.PlayWait:
					PlayWaitCommand();
					break;

				case BlackjackStateId.Play:
					_blackjackMainMenu.SetMenuMode(LegacyUIBlackjackMainMenu.MenuMode.Game);
					_blackjackMainMenu.SetVisiable(false);
					break;

				// The judgment request goes out as soon as this state is entered. StateResultWait
				// only waits for the reply.
				case BlackjackStateId.ResultWait:
					SendResultReq();
					break;

				case BlackjackStateId.ReplayCheck:
					_blackjackMainMenu.SetMenuMode(LegacyUIBlackjackMainMenu.MenuMode.Result);
					_blackjackMainMenu.SetVisiable(true);
					break;

				// The server's Exit reply moves the game to Release. StateRelease then waits for
				// this fade-out to finish.
				case BlackjackStateId.Exit:
					SendExitReq();
					StartFadeOut(0.5f);
					break;
			}

			_blackjackStateId = id;
		}

		public delegate void UnlockCallBack(bool isunlock);
		/// <summary>
		/// Both hands get this method as their callback. Passing false also re-enables the main
		/// menu, which undoes the disable that SendHitReq does for the player. Passing true leaves
		/// the menu as it is.
		/// </summary>
		void SetLockPlayerControl(bool b)
		{
			_lockControl = b;
			if (!b) {
				_blackjackMainMenu.SetEnableControl(true);
			}
		}

		/// <summary>
		/// Only starts the loads. The resources are not usable until IsLoadEnd returns true, and
		/// LoadEnd and Start depend on them.
		/// </summary>
		public void Load()
		{
			// create resouce cache for this state
			_casinoCardResource = new CasinoCardResourceCache();
			_casinoCardResource.Load();

			_casinoBetChipResource = new CasinoBetChipResourceCache();
			_casinoBetChipResource.Load();

			_effect = new BlackjackResultEffectManager(UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), _uiCreator, _fieldContext.messageResource);
			_effect.Load();

			// load resouce
			_blackjackTable = ResourceManager.Load("models/gimmick/casinoblackjacktable_1");

			_uiResource = new CasinoUIResourceCache();
			_uiResource.Load(_saveData);

			_guideEffectResource = _fieldResource.LoadGuideEffect();

			// sound
			SoundManager.LoadBankSE((int)SoundManager.SEBankID.Battle_2);
		}

		/// <summary>
		/// Returns false at the first resource that is still loading. It returns true only once all
		/// of them are ready.
		/// </summary>
		public bool IsLoadEnd()
		{
			if (!_casinoCardResource.IsLoadEnd()) { return false; }
			if (!_casinoBetChipResource.IsLoadEnd()) { return false; }
			if (!_effect.IsLoadEnd()) { return false; }

			// check end load resouce
			if (!_blackjackTable.IsReady()) { return false; }

			if (!_uiResource.IsLoadEnd()) { return false; }

			// sound
			if (!SoundManager.IsReadyBank((int)SoundManager.SEBankID.Battle_2)) { return false; }

			if (!_guideEffectResource.IsReady()) { return false; }

			return true;
		}

		public void LoadEnd()
		{
			// The table is turned 180 degrees about y and placed at BLACKJACK_TABLE_POSITION.
			// StateEnter later points the camera at this model, so LoadEnd must run before Update
			// reaches Enter.
			_blackjackTableModel = Object.Instantiate(_blackjackTable.GetResource()) as GameObject;
			_blackjackTableModel.gameObject.layer = 13;
			_blackjackTableModel.transform.localPosition = BLACKJACK_TABLE_POSITION;
			_blackjackTableModel.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

			_uiResource.CreateAlphaSplitMaterial(_uiCreator);
			_effect.LoadEnd(_uiResource, _uiCreator);

			_guideEffect = new UIWrapEffect(_uiCanvas);
			_guideEffect.setPrefab(_guideEffectResource.GetResource());
			UIGlobal.uiManager.instantiateAndAdd(_guideEffect);
			// The guide effect starts suspended. The Bet state and the Cancel and ChangeBet paths
			// resume it.
			_guideEffect.setSuspendImmediately();
			if (Hardware.IsLandscape()) {
				// The y position is the canvas height minus 125 and a margin: 48 in landscape, 135
				// in portrait. For example, a height of 720 in landscape gives 720 - 125 - 48 =
				// 547. CalledChangedScreenSize and CreateBetButton use the same constants.
				_guideEffect.setPosition(_uiCanvas.getWidth() / 2, _uiCanvas.getHeight() - 125 - 48);
			} else {
				_guideEffect.setPosition(_uiCanvas.getWidth() / 2, _uiCanvas.getHeight() - 125 - 135);
			}
			_guideEffect.setScale(1.0f, 1.0f, true);
		}

		/// <summary>
		/// Must run after LoadEnd, because the hands take the loaded card cache. Each hand gets
		/// SetLockPlayerControl as its lock callback.
		/// </summary>
		public void Start()
		{
			_playerHand = new BlackjackHand(_uiCanvas, _uiCreator, _casinoCardResource, CasinoBlackjackActionType.Player, SetLockPlayerControl, _fieldContext.messageResource);
			_dealerHand = new BlackjackHand(_uiCanvas, _uiCreator, _casinoCardResource, CasinoBlackjackActionType.Dealer, SetLockPlayerControl, _fieldContext.messageResource);
			_bootExitPopup = false;

			SetBlackjackState(BlackjackStateId.Enter);
		}

		public void Update()
		{
			// ExitMenu runs every frame before the state handler, so the exit popup can open in
			// any state once the exit button exists. While the popup is open, the current state
			// handler keeps running.
			ExitMenu();

			switch (_blackjackStateId) {
				case BlackjackStateId.Enter:
					StateEnter();
					break;

				case BlackjackStateId.Bet:
					StateBet();
					break;

				case BlackjackStateId.Play:
					StatePlay();
					break;

				case BlackjackStateId.PlayWait:
					StatePlayWait();
					break;

				case BlackjackStateId.PlayerTurn:
					StatePlayerTurn();
					break;

				case BlackjackStateId.TurnChangeWait:
					StateTurnChangeWait();
					break;

				case BlackjackStateId.DealerTurn:
					StateDealerTurn();
					break;

				case BlackjackStateId.ResultWait:
					StateResultWait();
					break;

				case BlackjackStateId.Result:
					StateResult();
					break;

				case BlackjackStateId.ReplayCheck:
					StateReplayCheck();
					break;

				case BlackjackStateId.Exit:
					StateExit();
					break;

				case BlackjackStateId.Release:
					StateRelease();
					break;

				case BlackjackStateId.ReleaseWait:
					StateReleaseWait();
					break;

				case BlackjackStateId.UpdateToAlert:
					StateUpdateToAlert();
					break;
			}
		}

		/// <summary>
		/// Release checks each member for null, so it skips members that StateRelease has already
		/// released. The sound bank unload and the switch to the field camera run on every call.
		/// </summary>
		public void Destroy()
		{
			Release();
		}

		public void CalledChangedScreenSize()
		{
			// Each object is checked for null because this can be called before StateEnter has
			// built the UI, or after Release has cleared it.
			if (_medalHeader != null) {
				_medalHeader.LocateObjects();
			}

			if (_exitButton != null) {
				float rightX = _uiCanvas.getCoords().getRightX();
				float topY = _uiCanvas.getCoords().getTopY();

				// The same top-left offset as in CreateExitButton, recomputed from the new canvas
				// coordinates.
				_exitButton.SetPosition(-rightX - 50.0f, -topY - 156.0f);
			}

			if (_playerHand != null) {
				_playerHand.LocateObjects();
			}

			if (_dealerHand != null) {
				_dealerHand.LocateObjects();
			}

			if (_blackjackChipPlace != null) {
				_blackjackChipPlace.LocateObjects();
			}

			if (_effect != null) {
				_effect.LocateObject();
			}

			if (_betMenu != null) {
				_betMenu.LocateObjects();
			}

			if (_blackjackMainMenu != null) {
				_blackjackMainMenu.LocateObjects();
			}

			if (_betButton != null) {
				if (Hardware.IsLandscape()) {
					_betButton.SetColliderOffSet(new Vector2(0.0f, (-_uiCanvas.getHeight() / 2 + 125 + 48)));
				} else {
					_betButton.SetColliderOffSet(new Vector2(0.0f, (-_uiCanvas.getHeight() / 2 + 125 + 135)));
				}
			}

			if (_guideEffect != null) {
				if (Hardware.IsLandscape()) {
					_guideEffect.setPosition(_uiCanvas.getWidth() / 2, _uiCanvas.getHeight() - 125 - 48);
				} else {
					_guideEffect.setPosition(_uiCanvas.getWidth() / 2, _uiCanvas.getHeight() - 125 - 135);
				}
			}

			CameraManager.CameraBlackjack.CalledChangedScreenRotation();
		}

		void StateEnter()
		{
			// Waits for the constructor's fade-out to finish. Then it switches to the blackjack
			// camera, hides every field character, and turns off bloom and shadows. StateRelease
			// undoes all of this.
			if (!_fade.IsPlaying()) {
				CameraManager.SetBlackjackCamera(false);
				CameraManager.ClearCullingMask(16384);
				CameraManager.CameraBlackjack.SetFocusPosition(_blackjackTableModel.transform.localPosition + new Vector3(0.0f, 0.0f, -0.05f));
				for (int i = 0, num = _fieldContext.characterManager.GetCharacterCount(); i < num; ++i) {
					Character character = _fieldContext.characterManager.GetCharacterByIndex(i);
					character.SetActive(false);
				}
				_fieldContext.mapManager.SetBloomEnabled(false);
				_saveData.configData.ApplyShadow(false, _fieldContext.mapManager);

				// create game menu
				CreateBetMenu();
				CreateBlackjackMainMenu();
				CreateBlackjackMedalPlace();
				CreateExitButton();
				CreateCasinoMedalHeader();
				CreateBetButton();

				StartFadeIn(0.5f);
				// Must come after the Create calls, because the Bet entry action uses the main
				// menu, chip place, bet menu, bet button and guide effect.
				SetBlackjackState(BlackjackStateId.Bet);
			}
		}

		void StateBet()
		{
			_blackjackMainMenu.Update();
			_betMenu.Update();

			bool betFlg = false;

			// 長押し処理
			if (_betButton.GetPushedFlag()) {
				_betTimeLastLongPush = 0.0f;
				betFlg = Bet();
				if (betFlg) {
					return;
				}
			}
			// 押している間
			if (_betButton.GetPushingFlag()) {
				float pushingTime = _betButton.GetPushingTime();
				// Example: on the first frame the pushing time is above 1.0, say 1.05, the check 0
				// + 0.1 <= 1.05 passes. A bet fires and the last time becomes 1.05, so the next
				// bet waits until 1.15.
				if (StartLongPushTime < pushingTime && _betTimeLastLongPush + IntervalForLongPush <= pushingTime) {
					_betTimeLastLongPush = pushingTime;
					betFlg = Bet();
					if (betFlg) {
						return;
					}
				}
			}

			LegacyUIBlackjackMainMenu.ButtonID result = _blackjackMainMenu.GetResult();
			if (result == LegacyUIBlackjackMainMenu.ButtonID.Bet) {
				// SendPlayReq returns false when the bet is larger than the held medals, or when
				// no medals are held. In the second case it has already shown NotHaveMedal, so the
				// NotEnoughMedal call here is ignored.
				bool sendBetResult = SendPlayReq();
				if (sendBetResult) {
					SoundManager.PlaySE(1004);
					// Nothing else happens until the play reply arrives. RecvPlayEvent then adds
					// the cards and moves to PlayWait.
					SetBlackjackState(BlackjackStateId.Play);
					_blackjackMainMenu.SetVisiable(false);
					_betMenu.SetVisiable(false);
					_betButton.SetActive(false);
				} else {
					ShowAlert(AlertType.NotEnoughMedal);
				}
			} else if (result == LegacyUIBlackjackMainMenu.ButtonID.Cancel) {
				SoundManager.PlaySE(3802);
				// Cancel removes every placed chip and restores the guide, which is the same look
				// as a fresh Bet entry with no chips.
				_blackjackChipPlace.Clear();
				_medalHeader.RefleshCasinoMedalNum();
				_blackjackMainMenu.SetVisiable(false);
				_betButton.baseImage.SetVisible(true);
				_guideEffect.resume();
			}
		}

		/**
		 * @result bool trueなら抜ける
		 */
		bool Bet()
		{
			int betMedalCost = _blackjackChipPlace.GetBetMedalCost();
			int selectedBetTypeValue = _betMenu.GetSelectedBetTypeValue();
			int maxBetValue = Mathf.Min(_userData.inventory.casinoMedal.money, 5000);

			if (betMedalCost == maxBetValue) {
				SoundManager.PlaySE(1001);
				if (betMedalCost == 5000) {
					ShowAlert(AlertType.CostOver);
				} else {
					ShowAlert(AlertType.NotEnoughMedal);
				}
				return true;
			}
			// それを足しても最大ベット数を超えてない場合
			if (betMedalCost + selectedBetTypeValue <= maxBetValue) {
				SoundManager.PlaySE((int)SoundManager.ECasinoSE.CasinoBetCoin);
				_blackjackChipPlace.AddMedal(_betMenu.GetSelectedBetTypeValue());
				// The header gets only the amount just added, not the new total.
				_medalHeader.SetUseMedalNum(selectedBetTypeValue);

				if (0 < _blackjackChipPlace.GetBetMedalCost()) {
					_blackjackMainMenu.SetVisiable(true);

					// GuideEffectを非表示
					if (_betButton.baseImage.IsActive()) {
						_betButton.baseImage.SetVisible(false);
						_guideEffect.setSuspendImmediately();
					}
				}
			} else if (betMedalCost < maxBetValue) {
				SoundManager.PlaySE((int)SoundManager.ECasinoSE.CasinoBetCoin);
				_blackjackChipPlace.SetBetMedalCost(maxBetValue);
				_medalHeader.SetUseMedalNum(maxBetValue - betMedalCost);

				if (0 < _blackjackChipPlace.GetBetMedalCost()) {
					_blackjackMainMenu.SetVisiable(true);

					// GuideEffectを非表示
					if (_betButton.baseImage.IsActive()) {
						_betButton.baseImage.SetVisible(false);
						_guideEffect.setSuspendImmediately();
					}
				}
			}

			return false;
		}


		/// <summary>
		/// Nothing happens here. RecvPlayEvent moves the game on to PlayWait.
		/// </summary>
		void StatePlay()
		{
			// ステート遷移はコールバックで行う
		}

		void StatePlayWait()
		{
			_playerHand.Update();
			_dealerHand.Update();

			// カード配りが終わったら
			if (_dealerHand.GetTopCard().IsMoveAnimationEnd()) {
				SetBlackjackState(BlackjackStateId.PlayerTurn);
				_blackjackMainMenu.SetVisiable(true);
				_playerHand.SetHandSumVisiable(true);
				_playerHand.RefleshHandSum();
			}
		}

		/// <summary>
		/// Deals player, dealer, player, dealer with delays of 0.1, 1.0, 2.0 and 3.0. The last
		/// dealer card uses the overload with an extra first argument of false. This is the card on
		/// which RecvStandEvent later calls StartOpenAnimation.
		/// </summary>
		void PlayWaitCommand()
		{
			_playerHand.StartAnimationOneCard(true, IntervalForLongPush);
			_dealerHand.StartAnimationOneCard(true, 1.0f);
			_playerHand.StartAnimationOneCard(true, 2.0f);
			_dealerHand.StartAnimationOneCard(false, true, 3.0f);
		}

		/// <summary>
		/// The checks run in a fixed order: waiting on the lock, waiting on the card move, bust,
		/// 21, and only then the buttons. This way no input is read while a request is out or a
		/// card is still moving.
		/// </summary>
		void StatePlayerTurn()
		{
			_playerHand.Update();
			_dealerHand.Update();

			if (_lockControl) {
				return;
			}

			// カードが移動中の場合
			if (_playerHand.GetTopCard().IsAnimation()) {
				return;
			}

			// バーストチェック
			if (_playerHand.IsBust()) {
				SetBlackjackState(BlackjackStateId.ResultWait);
				SetLockPlayerControl(true);
				_blackjackMainMenu.SetVisiable(false);
				return;
			}

			// 21かチェック
			if (_playerHand.IsHandSumIs21()) {
				SendStandReq(CasinoBlackjackActionType.Player);
				_blackjackMainMenu.SetVisiable(false);
				return;
			}

			_blackjackMainMenu.Update();

			LegacyUIBlackjackMainMenu.ButtonID result = _blackjackMainMenu.GetResult();
			if (result == LegacyUIBlackjackMainMenu.ButtonID.Hit) {
				SoundManager.PlaySE(1004);
				SendHitReq(CasinoBlackjackActionType.Player);
			} else if (result == LegacyUIBlackjackMainMenu.ButtonID.Stand) {
				SoundManager.PlaySE(1004);
				SendStandReq(CasinoBlackjackActionType.Player);
				_blackjackMainMenu.SetVisiable(false);
			}
		}

		void StateTurnChangeWait()
		{
			_playerHand.Update();
			_dealerHand.Update();
			// Waits for the dealer's face-down card to finish the open animation that
			// RecvStandEvent started. Then it shows the dealer's total.
			if (!_dealerHand.GetTopCard().IsAnimation()) {
				_dealerHand.SetHandSumVisiable(true);
				SetBlackjackState(BlackjackStateId.DealerTurn);
			}
		}


		/// <summary>
		/// Plays the dealer without input. Each time the lock is clear and no card is moving, it
		/// sends either a hit or a stand based on IsOver17. The lock set by the send stops it from
		/// sending again until the reply arrives.
		/// </summary>
		void StateDealerTurn()
		{
			_playerHand.Update();
			_dealerHand.Update();

			if (_lockControl) {
				return;
			}

			// カードが移動中の場合
			if (_dealerHand.GetTopCard().IsAnimation()) {
				return;
			}

			// バーストチェック
			if (_dealerHand.IsBust()) {
				SetBlackjackState(BlackjackStateId.ResultWait);
				SetLockPlayerControl(true);
				return;
			}

			// 17見たらSTANDの合図を送る
			if (_dealerHand.IsOver17()) {
				SendStandReq(CasinoBlackjackActionType.Dealer);
			} else {
				// ヒットの合図を送る
				SendHitReq(CasinoBlackjackActionType.Dealer);
			}
		}

		void StateResultWait()
		{
			// 勝敗発表コマンドを待つ
		}

		/// <summary>
		/// Waits until both the result effect and the chip animation have finished. A balance of 0
		/// gives AllMedalLost, which leads to Exit. A balance of int.MaxValue gives
		/// HaveMedalLimitOver, which leads to ReplayCheck. Any other balance goes straight to
		/// ReplayCheck.
		/// </summary>
		void StateResult()
		{
			_effect.Update();
			_blackjackChipPlace.UpdateAnimation();

			if (!_effect.GetIsAnimation() && !_blackjackChipPlace.GetIsAnimation()) {
				_medalHeader.RefleshCasinoMedalNum();

				if (_userData.inventory.casinoMedal.money == 0) {
					ShowAlert(AlertType.AllMedalLost);
				} else if (_userData.inventory.casinoMedal.money == int.MaxValue) {
					ShowAlert(AlertType.HaveMedalLimitOver);
				} else {
					SetBlackjackState(BlackjackStateId.ReplayCheck);
					_blackjackMainMenu.SetVisiable(true);
				}
			}
		}

		void StateReplayCheck()
		{
			_blackjackMainMenu.Update();

			LegacyUIBlackjackMainMenu.ButtonID result = _blackjackMainMenu.GetResult();

			// ベットを変える
			if (result == LegacyUIBlackjackMainMenu.ButtonID.ChangeBet) {
				SoundManager.PlaySE(1004);
				// The Bet entry action runs before Clear, so it still sees the old chips and shows
				// the menu. The lines below then hide the menu and bring back the guide, as if no
				// chips were placed.
				SetBlackjackState(BlackjackStateId.Bet);
				_blackjackChipPlace.Clear();
				_blackjackChipPlace.SelectChangeBet();

				// GuideEffectを再生
				_betButton.baseImage.SetVisible(true);
				_guideEffect.resume();

				_blackjackMainMenu.SetVisiable(false);
				ClearHand();
			}
			// 再戦
			else if (result == LegacyUIBlackjackMainMenu.ButtonID.Again) {
				SoundManager.PlaySE(1004);
				// bet実行可能チェック
				bool sendBetResult = SendPlayReq();
				if (sendBetResult) {
					SetBlackjackState(BlackjackStateId.Play);
					_blackjackChipPlace.SelectRetryBet();
					int betMedalCost = _blackjackChipPlace.GetBetMedalCost();
					_medalHeader.SetUseMedalNum(betMedalCost);
					ClearHand();
				} else {
					_blackjackChipPlace.SelectRetryBetFailure();
					ShowAlert(AlertType.NotEnoughMedal);
					ClearHand();
				}
			}
		}

		void StateExit()
		{
			// wait
		}

		/// <summary>
		/// Runs after the server's Exit reply, once the exit fade-out has finished. It restores the
		/// culling mask, the characters, bloom and shadows, frees everything, and then fades back
		/// in.
		/// </summary>
		void StateRelease()
		{
			if (!_fade.IsPlaying()) {
				CameraManager.SetCullingMask(16384);
				for (int i = 0, num = _fieldContext.characterManager.GetCharacterCount(); i < num; ++i) {
					Character character = _fieldContext.characterManager.GetCharacterByIndex(i);
					character.SetActive(true);
				}
				_fieldContext.mapManager.SetBloomEnabled(true);
				_saveData.configData.ApplyShadow(_fieldContext.mapManager);

				Release();

				StartFadeIn(0.5f);
				SetBlackjackState(BlackjackStateId.ReleaseWait);
			}
		}

		void StateReleaseWait()
		{
			// The fade is destroyed only after the fade-in ends. Setting None is what makes
			// IsFinished return true.
			if (!_fade.IsPlaying()) {
				DestroyFade();
				SetBlackjackState(BlackjackStateId.None);
			}
		}

		void StateUpdateToAlert()
		{
			// ボタン押された
			if (_alert.getResult() != (int)UIPopupWindow.Result.NONE) {
				_alert.setSuspendImmediately();

				switch (_alertType) {
					case AlertType.Error:
						SetBlackjackState(BlackjackStateId.Exit);
						break;
					case AlertType.NotHaveMedal:
						SetBlackjackState(BlackjackStateId.Exit);
						break;
					case AlertType.NotEnoughMedal:
						// Sets the bet to everything the player holds. The Bet entry action then
						// sees a cost above zero and shows the menu with chips.
						_blackjackChipPlace.SetBetMedalCost(_userData.inventory.casinoMedal.money);
						SetBlackjackState(BlackjackStateId.Bet);
						break;
					case AlertType.CostOver:
						SetBlackjackState(BlackjackStateId.Bet);
						break;
					case AlertType.HaveMedalLimitOver:
						SetBlackjackState(BlackjackStateId.ReplayCheck);
						break;
					case AlertType.AllMedalLost:
						SetBlackjackState(BlackjackStateId.Exit);
						break;
				}
				// The alert type is cleared after the new state is set. ExitMenu stays blocked
				// until this point.
				_alertType = AlertType.None;
			}
		}

		/// <summary>
		/// Does nothing before the exit button exists, after Release has cleared it, or while an
		/// alert is up. The back key opens the popup in the same way as the exit button.
		/// </summary>
		void ExitMenu()
		{
			if (_exitButton == null || _alertType != AlertType.None) {
				return;
			}
			if (_bootExitPopup) {
				int result = _exitPopup.getResult();
				if (result == (int)UIPopupWindow.Result.YES) {
					SetBlackjackState(BlackjackStateId.Exit);
					CloseExitPopup();
				} else if (result == (int)UIPopupWindow.Result.NO) {
					_bootExitPopup = false;
					_betMenu.SetEnableControl(true);
					_blackjackMainMenu.SetEnableControl(true);
					// Choosing NO undoes exactly what opening the popup disabled.
					_betButton.SetActive(true);
					CloseExitPopup();
				}
			}
			else if (_exitButton.GetPushedFlag() || KeyConfig.ActionBackDown()) {
				SoundManager.PlaySE(1004);
				_bootExitPopup = true;
				_betMenu.SetEnableControl(false);
				_blackjackMainMenu.SetEnableControl(false);
				_betButton.SetActive(false);
				CreateExitPopup();
			}
		}

		void ClearHand()
		{
			_playerHand.Clear();
			_dealerHand.Clear();
		}

		/// <summary>
		/// Nulls each member after destroying it, so a repeat call skips members that are already
		/// gone.
		/// </summary>
		void Release()
		{
			if (_betMenu != null) {
				_betMenu.Destroy();
				_betMenu = null;
			}

			if (_blackjackChipPlace != null) {
				_blackjackChipPlace.Destroy();
				_blackjackChipPlace = null;
			}

			if (_blackjackMainMenu != null) {
				_blackjackMainMenu.Destroy();
				_blackjackMainMenu = null;
			}

			if (_medalHeader != null) {
				_medalHeader.Destroy();
				_medalHeader = null;
			}

			if (_effect != null) {
				_effect.Destroy();
				_effect = null;
			}

			if (_uiResource != null) {
				_uiResource.Destroy();
				_uiResource = null;
			}

			if (_playerHand != null) {
				_playerHand.Destroy();
				_playerHand = null;
			}

			if (_dealerHand != null) {
				_dealerHand.Destroy();
				_dealerHand = null;
			}

			if (_exitPopup != null) {
				_exitPopup.setDestroyImmediately();
				_exitPopup = null;
			}

			if (_exitButton != null) {
				_exitButton.Destroy();
				_exitButton = null;
			}

			if (_casinoCardResource != null) {
				_casinoCardResource.Destroy();
				_casinoCardResource = null;
			}

			if (_casinoBetChipResource != null) {
				_casinoBetChipResource.Destroy();
				_casinoBetChipResource = null;
			}

			if (_blackjackTable != null) {
				ResourceManager.Unload(_blackjackTable);
				_blackjackTable = null;
			}

			if (_blackjackTableModel != null) {
				Object.DestroyImmediate(_blackjackTableModel);
				_blackjackTableModel = null;
			}


			if (_betButton != null) {
				_betButton.Destroy();
				_betButton = null;
			}

			if (_guideEffect != null) {
				_guideEffect.setDestroyImmediately();
				_guideEffect = null;
			}

			if (_alert != null) {
				_alert.setDestroyImmediately();
				_alert = null;
			}

			// サウンド解放
			SoundManager.UnloadBank((int)SoundManager.SEBankID.Battle_2);

			// Switches the camera back to the field camera. StateEnter had switched to the
			// blackjack camera.
			CameraManager.SetFieldCamera(false);
		}

		void CreateBetMenu()
		{
			if (_betMenu == null) {
				_betMenu = new LegacyUICasinoBetMenu(UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), _uiCreator, _uiResource, _userData);
			}
		}

		void CreateBlackjackMainMenu()
		{
			if (_blackjackMainMenu == null) {
				_blackjackMainMenu = new LegacyUIBlackjackMainMenu(UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), _fieldContext.messageResource, _uiCreator);
			}
		}

		void CreateBlackjackMedalPlace()
		{
			if (_blackjackChipPlace == null) {
				_blackjackChipPlace = new LegacyUIBlackjackChipPlace(_uiCanvas, _uiCreator, _casinoBetChipResource);
			}
		}

		void CreateExitButton()
		{
			if (_exitButton == null) {
				Object buttonUI = UIResource.getResource(UIPreset.GetCommonTexture());
				_exitButton = new LegacyUIRawImageButton(_uiCreator);
				_exitButton.SetParent(_uiCanvas.canvasTransform);
				_exitButton.SetAnchor(RectTransformAnchor.TopLeft);
				_exitButton.baseImage.SetImage(buttonUI);
				// Cuts a 56 by 56 pixel region from the common texture and stretches it through
				// nine-patch borders to fill the 100 by 64 button.
				_exitButton.baseImage.SetUVPixel(696, 144, 56, 56);
				_exitButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
				_exitButton.SetSize(100, 64);
				_exitButton.SetColliderSize(100, 64);
				_exitButton.SetText(_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.EXIT));
				_exitButton.SetFontSize(22);
				_exitButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);

				float rightX = _uiCanvas.getCoords().getRightX();
				float topY = _uiCanvas.getCoords().getTopY();
				_exitButton.SetPosition(-rightX - 50.0f, -topY - 156.0f);
			}
		}

		/// <summary>
		/// The popup is created on first use. Later uses resume the same instance, because
		/// CloseExitPopup only suspends it. Release destroys it.
		/// </summary>
		void CreateExitPopup()
		{
			if (_exitPopup == null) {
				_exitPopup = UIPopupWindow.createNewPopupWindowWithNoYes(
					_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.MSG_EXIT_CONFIRM),
					_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.MSG_EXIT_CONFIRM_DETAIL),
					_fieldContext.messageResource.commonMessage.GetMessage((int)CommonMessageListType.YES),
					_fieldContext.messageResource.commonMessage.GetMessage((int)CommonMessageListType.NO)
				);

				_exitPopup.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(_exitPopup);
			} else {
				_exitPopup.resume();
			}
		}

		void CloseExitPopup()
		{
			_exitPopup.setSuspendImmediately();
			_bootExitPopup = false;
		}

		void CreateCasinoMedalHeader()
		{
			if (_medalHeader == null) {
				_medalHeader = new LegacyUICasinoMedalHeader(_uiCreator, _userData, _uiResource);
			}
		}

		void CreateBetButton()
		{
			if (_betButton == null) {
				// The bet-button image comes from the localized casino texture. It covers a 1024
				// by 64 pixel strip.
				Object localizeUI = _uiResource.GetResource(CasinoUIResourceCache.Type.Localize);
				_betButton = new LegacyUIRawImageButton(_uiCreator);
				_betButton.SetParent(_uiCanvas.canvasTransform);
				_betButton.SetAnchor(RectTransformAnchor.Center);
				_betButton.baseImage.SetImage(localizeUI);
				_betButton.baseImage.SetUVPixel(0, 0, 1024, 64);
				_betButton.baseImage.SetSize(1024, 64);
				_betButton.baseImage.SetAnchor(RectTransformAnchor.Center);
				// The touch area is a 250 by 250 square shifted down from the centre. Example: a
				// canvas height of 720 in landscape gives an offset of -360 + 125 + 48 = -187.
				_betButton.SetColliderSize(250, 250);
				if (Hardware.IsLandscape()) {
					_betButton.SetColliderOffSet(new Vector2(0.0f, (-_uiCanvas.getHeight() / 2 + 125 + 48)));
				} else {
					_betButton.SetColliderOffSet(new Vector2(0.0f, (-_uiCanvas.getHeight() / 2 + 125 + 135)));
				}
			}
		}

		/// <summary>
		/// The first alert wins: while one is showing, later calls return without doing anything.
		/// Switching to UpdateToAlert stops the previous state's handler until the popup is
		/// answered.
		/// </summary>
		void ShowAlert(AlertType type)
		{
			if (_alertType != AlertType.None) {
				return;
			}

			_alertType = type;
			SetBlackjackState(BlackjackStateId.UpdateToAlert);

			switch (_alertType) {
				case AlertType.Error:
					ShowAlert(
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.ERROR_ALERT_TITLE),
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.ERROR_ALERT_MESSAGE)
					);
					break;
				case AlertType.NotHaveMedal:
					ShowAlert(
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.NO_MEDAL_TITLE),
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.NO_MEDAL_MESSAGE)
					);
					break;
				case AlertType.NotEnoughMedal:
					ShowAlert(
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.NOT_ENOUGH_MEDAL_TITLE),
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.NOT_ENOUGH_MEDAL_MESSAGE)
					);
					break;
				case AlertType.CostOver:
					ShowAlert(
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.BET_COST_OVER_TITLE),
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.BET_COST_OVER_MESSAGE)
					);
					break;
				case AlertType.HaveMedalLimitOver:
					ShowAlert(
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.HAVE_MEDAL_LIMIT_OVER_TITLE),
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.HAVE_MEDAL_LIMIT_OVER_MESSAGE)
					);
					break;
				// AllMedalLost reuses the NotEnoughMedal title and has its own message.
				case AlertType.AllMedalLost:
					ShowAlert(
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.NOT_ENOUGH_MEDAL_TITLE),
						_fieldContext.messageResource.casinoMessage.GetMessage((int)CasinoMessageListType.ALL_MEDAL_LOST_MESSAGE)
					);
					break;
			}
		}

		/// <summary>
		/// One popup is shared by every alert. It is created once with an empty title, and on every
		/// use the title and text are set afresh.
		/// </summary>
		void ShowAlert(string title, string msg)
		{
			if (_alert == null) {
				_alert = UIPopupWindow.createNewPopupWindowWithOK(
					string.Empty,
					msg,
					_fieldContext.messageResource.commonMessage.GetMessage((int)CommonMessageListType.OK)
				);
				_alert.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(_alert);
			} else {
				_alert.resume();
			}
			_alert.setTitle(title);
			_alert.setText(msg);
			_alert.setDefaultPosition();
		}

		void CreateFade()
		{
			// The fade goes on a canvas chosen by number rather than by the named enum used
			// elsewhere.
			_fade = new UIFade(UICanvasManager.getInstance().getCanvas(27));
			UIGlobal.uiManager.instantiateAndAdd(_fade);
			_fade.ForceFadeIn();
		}

		public void DestroyFade()
		{
			if (_fade != null) {
				_fade.setDestroyImmediately();
				_fade = null;
			}
		}

		/// <summary>
		/// A call made while a fade is still playing is ignored, not queued.
		/// </summary>
		void StartFadeOut(float duration)
		{
			if (_fade.IsPlaying())
				return;

			_fade.FadeOut(duration);
		}

		void StartFadeIn(float duration)
		{
			if (_fade.IsPlaying())
				return;

			_fade.FadeIn(duration);
		}

		// 受信処理
		public void OnRecvCasinoBlackjackEvent(CasinoBlackjackEvent packet)
		{
			switch (packet.Operation) {
				case CasinoBlackjackOperationCode.Enter:
					RecvEnterEvent(packet);
					break;
				case CasinoBlackjackOperationCode.Play:
					RecvPlayEvent(packet);
					break;
				case CasinoBlackjackOperationCode.Hit:
					RecvHitEvent(packet);
					break;
				case CasinoBlackjackOperationCode.Stand:
					RecvStandEvent(packet);
					break;
				case CasinoBlackjackOperationCode.PlayJudgment:
					RecvPlayJudgmentEvent(packet);
					break;
				case CasinoBlackjackOperationCode.Again:
					RecvAgainEvent(packet);
					break;
				case CasinoBlackjackOperationCode.ChangeBet:
					RecvChangeBetEvent(packet);
					break;
				case CasinoBlackjackOperationCode.Exit:
					RecvExitEvent(packet);
					break;
			}
		}

		// 受信処理
		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
		}

		void RecvEnterEvent(CasinoBlackjackEvent packet)
		{
			SetBlackjackState(BlackjackStateId.Bet);
		}

		void RecvPlayEvent(CasinoBlackjackEvent packet)
		{
			// A failed play request leads straight to Exit with no popup. A failed hit, stand or
			// judgment request shows the Error alert instead, which also ends in Exit.
			if (packet.Result == CasinoBlackjackResult.Failure) {
				SetBlackjackState(BlackjackStateId.Exit);
			} else if (packet.Result == CasinoBlackjackResult.CostOver) {
				ShowAlert(AlertType.CostOver);
			} else if (packet.Result == CasinoBlackjackResult.NotHaveCost) {
				ShowAlert(AlertType.NotEnoughMedal);
			} else {
				// player hand
				_playerHand.AddCard(packet.PlayerCardList[0]);
				_playerHand.AddCard(packet.PlayerCardList[1]);

				// dealer hand
				_dealerHand.AddCard(packet.DealerCardList[0]);
				_dealerHand.AddCard(packet.DealerCardList[1]);
				SetBlackjackState(BlackjackStateId.PlayWait);
			}
		}

		void RecvHitEvent(CasinoBlackjackEvent packet)
		{
			if (packet.Result == CasinoBlackjackResult.Failure) {
				ShowAlert(AlertType.Error);
			} else {
				// The single card goes to whichever side's turn is current. A hit reply that
				// arrives in any other state is dropped.
				if (_blackjackStateId == BlackjackStateId.PlayerTurn) {
					_playerHand.AddCard(packet.PlayerCardList[0]);
					_playerHand.StartAnimationOneCard(true, true, IntervalForLongPush);
				} else if (_blackjackStateId == BlackjackStateId.DealerTurn) {
					_dealerHand.AddCard(packet.DealerCardList[0]);
					_dealerHand.StartAnimationOneCard(true, true, IntervalForLongPush);
				} // 誤送信
			}
		}

		void RecvStandEvent(CasinoBlackjackEvent packet)
		{
			// エラー
			if (packet.Result == CasinoBlackjackResult.Failure) {
				ShowAlert(AlertType.Error);
			} else {
				// プレイヤーのターンだったら=ターンチェンジ
				if (_blackjackStateId == BlackjackStateId.PlayerTurn) {
					// Flips the dealer's hidden card. TurnChangeWait waits for this flip to finish
					// before the dealer starts playing.
					SetBlackjackState(BlackjackStateId.TurnChangeWait);
					_dealerHand.GetTopCard().StartOpenAnimation();
				} else if (_blackjackStateId == BlackjackStateId.DealerTurn) { // ディーラーのターンだったら
					SetBlackjackState(BlackjackStateId.ResultWait);
					// Unlocks after the dealer stands. Until the judgment reply arrives,
					// StateResultWait reads no input anyway.
					SetLockPlayerControl(false);
				}
			}
		}

		void RecvPlayJudgmentEvent(CasinoBlackjackEvent packet)
		{
			if (packet.Result == CasinoBlackjackResult.Failure) {
				ShowAlert(AlertType.Error);
			} else {
				SetLockPlayerControl(false);
				switch (packet.Result) {
					// A reply that the balance limit was exceeded is still shown as a win. The
					// amount shown comes from the server, while a loss shows the local bet and a
					// draw shows 0.
					case CasinoBlackjackResult.PlayerWin:
					case CasinoBlackjackResult.HaveMedalLimitOver:
						_effect.StartAnimation(BlackjackResultEffectManager.AnimationType.Win, packet.GetMedal);
						_blackjackChipPlace.StartAnimation(LegacyUIBlackjackChipPlace.AnimationType.Win);
						SoundManager.PlaySE((int)SoundManager.ECasinoSE.CasinoWin);
						break;
					case CasinoBlackjackResult.DealerWin:
						_effect.StartAnimation(BlackjackResultEffectManager.AnimationType.Lose, _blackjackChipPlace.GetBetMedalCost());
						_blackjackChipPlace.StartAnimation(LegacyUIBlackjackChipPlace.AnimationType.Lose);
						SoundManager.PlaySE((int)SoundManager.ECasinoSE.CasinoLose);
						break;
					case CasinoBlackjackResult.Draw:
						_effect.StartAnimation(BlackjackResultEffectManager.AnimationType.Push, 0);
						_blackjackChipPlace.StartAnimation(LegacyUIBlackjackChipPlace.AnimationType.Push);
						SoundManager.PlaySE((int)SoundManager.ECasinoSE.CasinoPush);
						break;
				}
				SetBlackjackState(BlackjackStateId.Result);
			}
		}

		void RecvAgainEvent(CasinoBlackjackEvent packet)
		{
			// サーバー側でベット処理を行う
		}

		void RecvChangeBetEvent(CasinoBlackjackEvent packet)
		{
			SetBlackjackState(BlackjackStateId.Bet);
		}

		void RecvExitEvent(CasinoBlackjackEvent packet)
		{
			SetBlackjackState(BlackjackStateId.Release);
		}

		void SendEnterReq()
		{
			_fieldContext.sendBuffer.SendCasinoBlackjackEnterReq();
		}

		/// <summary>
		/// Returns true only when some medals are held and the chip total does not exceed them.
		/// With zero medals it shows NotHaveMedal itself, so the caller's own alert is ignored.
		/// </summary>
		bool SendPlayReq()
		{
			// 持ってるメダル
			int haveMedal = _userData.inventory.casinoMedal.money;
			if (0 < haveMedal) {
				// ベットするかの選択処理
				int betMedalCost = _blackjackChipPlace.GetBetMedalCost();
				if (betMedalCost <= haveMedal) {
					_fieldContext.sendBuffer.SendCasinoBlackjackPlayReq(betMedalCost);
					return true;
				}
			} else {
				ShowAlert(AlertType.NotHaveMedal);
			}
			return false;
		}

		void SendHitReq(CasinoBlackjackActionType actionType)
		{
			_fieldContext.sendBuffer.SendCasinoBlackjackHitReq(actionType);
			// The lock holds off the turn handlers until the card arrives. For the player, the
			// menu stays disabled until SetLockPlayerControl(false) re-enables it.
			SetLockPlayerControl(true);

			// ヒット・スタンドボタンをロック
			if (actionType == CasinoBlackjackActionType.Player) {
				_blackjackMainMenu.SetEnableControl(false);
			}
		}

		/// <summary>
		/// Only locks; hiding the menu is left to the callers. The reply moves the game to
		/// TurnChangeWait or ResultWait.
		/// </summary>
		void SendStandReq(CasinoBlackjackActionType actionType)
		{
			_fieldContext.sendBuffer.SendCasinoBlackjackStandReq(actionType);
			SetLockPlayerControl(true);
		}

		void SendResultReq()
		{
			_fieldContext.sendBuffer.SendCasinoBlackjackPlayJudgmentReq();
		}

		bool SendAgainReq()
		{
			return SendPlayReq();
		}

		void SendChangeBetReq()
		{
			_fieldContext.sendBuffer.SendCasinoBlackjackChageBetReq();
		}

		void SendExitReq()
		{
			_fieldContext.sendBuffer.SendCasinoBlackjackExitReq();
		}
	}
}
