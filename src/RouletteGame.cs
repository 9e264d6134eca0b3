/*
 * Runs one player's session at a networked roulette table as a per-frame state machine. The host
 * calls Load, polls IsLoadEnd, calls LoadEnd and Start, then calls Update every frame until
 * IsFinished returns true; server replies arrive separately through OnRecvCasinoRouletteEvent.
 * Requests go out through the field context's send buffer, and the Enter, RouletteStart, Reward
 * and Retry replies are stored in _cachedPacket, which later states read to decide when to move
 * on. One round runs Bet, the spin-start effect, Standby, Start, RouletteUpdate (ball and wheel
 * animation), RouletteEnd and Result, after which a retry request returns the table to Bet. A
 * single UIFade gates the state dispatch: while it plays, state handlers pause unless the fade was
 * started with isUpdateWithFade set.
 */
using System;
using Briletro;
using UnityEngine;
namespace Briletro
{
	public class RouletteGame
	{
		/// <summary>
		/// Which popup is open. Any value other than None blocks betting gestures, the bet menu and
		/// the exit menu until the popup's answer is seen by UpdateAlert, StateEnter or StateBet.
		/// </summary>
		private enum AlertType
		{
			None,
			BetAmountOver,
			NotHaveBetAmount,
			FailureEnter,
			HaveMedalLimitOver
		}

		/// <summary>
		/// Sub-steps of the spin animation, advanced in this order by StateRouletteUpdate.
		/// SetRouletteState resets the shared stage timer when entering each of the first three.
		/// </summary>
		private enum RouletteState
		{
			DecelerationAndApploachPocket,
			IntoTargetPocket,
			StopRoulette,
			WaitResult
		}

		/// <summary>
		/// Sub-steps of the Result state, entered in this order through SetResultState, which runs
		/// a step's entry work before storing it.
		/// </summary>
		private enum ResultState
		{
			ShowHitArea,
			WaitReward,
			ExitNotHitBetChip,
			CreateRewardBetChip,
			MoveBetChipToPlayerInfo,
			ShowRewardDetail,
			WaitResultEnd
		}

		/// <summary>
		/// Top-level states. The order matters: Update treats every value below Release as an
		/// active table, and None is both the finished state and the default value before Start.
		/// </summary>
		private enum StateId
		{
			None,
			Boot,
			Init,
			Enter,
			EnterWait,
			WaitPlayStart,
			Bet,
			WaitSpinStartEffectEnd,
			Standby,
			Start,
			RouletteUpdate,
			RouletteEnd,
			Result,
			Release,
			ReleaseWait
		}

		/// <summary>
		/// Radius of the pocket ring. The stop stage eases the ball's distance toward this value,
		/// and BallHeightWithDistanceFromCenter measures its height bands from it.
		/// </summary>
		private const float DistanceRouletteCenterFromBall = 0.65276f;

		private const float BallOffsetY = 0.22f;

		/// <summary>
		/// Starting radius and the ball and wheel speeds that StateStandby assigns before each
		/// spin; the speeds are in degrees per second because they are multiplied by deltaTime and
		/// added to angles in degrees.
		/// </summary>
		private const float BallFirstDistanceFromCenter = 1.22f;

		private const float FirstBallSpeed = 80f;

		private const float FirstRouletteSpeed = 40f;

		/// <summary>
		/// Wheel rotation restored before each spin. GetBallPositionWithRouletteResult measures how
		/// far the wheel has turned from this y value of 180.
		/// </summary>
		private readonly Vector3 FirstEulerAngles = new Vector3(0f, 180f, 0f);

		/// <summary>
		/// Added to RouletteUtility.AREA_CENTER when the table model is placed in StateEnterWait.
		/// </summary>
		private readonly Vector3 OFFSET_TO_MODEL_CENTER = new Vector3(0.01f, 0f, 0.05f);

		private Color32 _betSpotterColor = new Color32(byte.MaxValue, 147, 0, 207);

		private Color32 _resultSpotterColor = new Color32(byte.MaxValue, 247, 50, 176);

		/// <summary>
		/// Current top-level state. It is written only through SetState, so every change runs that
		/// state's entry action.
		/// </summary>
		private RouletteGame.StateId _state;

		private FieldContext _fieldContext;

		private LegacyUICreator _uiCreator;

		private UICanvas _uiCanvas;

		private UICanvas _uiCanvasMiddle;

		private UserData _userData;

		private SaveData _saveData;

		private RouletteBetCollider _collider;

		private CameraRoulette _camera;

		/// <summary>
		/// When true, state handlers keep running while the fade plays. Only a StartFadeIn or
		/// StartFadeOut call that actually starts a fade changes it.
		/// </summary>
		private bool _isUpdateWithFade;

		/// <summary>
		/// Last server event kept for the state machine. It is overwritten by Enter, RouletteStart,
		/// Reward and successful Retry replies and read by EnterWait, Start, WaitReward,
		/// MoveBetChipToPlayerInfo, UpdateMedalUI and CreateObjects.
		/// </summary>
		private CasinoRouletteEvent _cachedPacket;

		/// <summary>
		/// Room id from the Enter or Retry reply. Every request after entering is sent with it.
		/// </summary>
		private int _roomID;

		/// <summary>
		/// Guards the one-time scene setup in StateEnterWait.
		/// </summary>
		private bool _isInit;

		/// <summary>
		/// Set by OnDrag so that the tap which ends a drag clears the flag instead of placing a
		/// bet.
		/// </summary>
		private bool _dragging;

		private UIFade _fade;

		private LegacyUICasinoBetMenu _betMenu;

		private LegacyUICasinoMedalHeader _medalHeader;

		private LegacyUICasinoGetMedal _getMedalManager;

		private LegacyUIRouletteBetTimer _betTimer;

		private RoulettePlayerInfo _playerInfo;

		private RouletteBetChipManager _betChipManager;

		private LegacyUIRawImageButton _exitButton;

		private UIPopupWindow _exitPopup;

		private AreaSpotterControler _areaSpotterControler;

		private RouletteModelHitAreaSpotter _modelSpotter;

		private LegacyUIRouletteResultInfo _resultInfo;

		private LegacyUIRouletteBetCancelButton _cancelButton;

		private RouletteHitAreaSpotter _betCursor;

		private LegacyUIRouletteAreaInfo _areaInfo;

		private LegacyUIRawImageButton _waitPlayStartLogo;

		private LegacyUIRawImage _spinStartLogo;

		private LegacyUIRawImage _resultLogo;

		/// <summary>
		/// True from the moment the exit confirmation opens until it is answered with 0. ExitMenu
		/// polls the popup while it is set, and OnManipulatorStart returns early.
		/// </summary>
		private bool _bootExitPopup;

		private UIPopupWindow _alert;

		private RouletteGame.AlertType _alertType;

		/// <summary>
		/// Seconds left before StateStart next checks for a failed roulette-start reply.
		/// </summary>
		private float _startReqResendingTime = 0.5f;

		private RouletteEffectManager _effect;

		private CasinoUIResourceCache _uiResource;

		/// <summary>
		/// Durations in seconds of the deceleration, into-pocket and wheel-stop stages of the spin.
		/// </summary>
		private float DecelerationTime = 2f;

		private float IntoPocketTime = 2f;

		private float StopRouletteTime = 3f;

		private IResource _casinoBall;

		private GameObject _casinoBallModel;

		private IResource _casinoRoulette;

		private GameObject _casinoRouletteModel;

		private GameObject _casinoRouletteModelRotation;

		private IResource _casinoRouletteTable;

		private GameObject _casinoRouletteTableModel;

		/// <summary>
		/// Ball angle in degrees around the wheel centre. The x offset uses its sine and the z
		/// offset its cosine.
		/// </summary>
		private float _angleFromRoulette;

		private float _distanceFromRouletteCenter;

		private float _ballSpeed;

		private float _rouletteSpeed;

		/// <summary>
		/// Winning number from the RouletteStart reply. CreateObjects resets it to -1 for the next
		/// round.
		/// </summary>
		private int _rouletteResult;

		/// <summary>
		/// Position of the winning number within RouletteUtility.EUROPEAN_STYLE_LINE. It is turned
		/// into a pocket angle by multiplying it by 9.72973 degrees.
		/// </summary>
		private int _rouletteResultConvetedIndex;

		private float _rouletteAnimationTimeCount;

		private RouletteGame.RouletteState _rouletteState;

		private int _rouletteSpinningSoundId;

		private RouletteGame.ResultState _resultState;

		/// <summary>
		/// Counts down from 3 seconds while the spin-start logo animates.
		/// </summary>
		private float _spinAnimWaitTimeMax;

		/// <summary>
		/// Per-step countdown shared by the result steps for logo scaling and fading. Each step
		/// that uses it sets it to 1 second on entry.
		/// </summary>
		private float _resultWaitTime;

		/// <summary>
		/// Builds the parts that live for the whole session. The bet cursor and area-info label
		/// start hidden, and the gesture collider routes its touch, tap, drag and manipulator
		/// callbacks into this class. The fade is created last, and the scene models and most UI
		/// are built later by Load, Start and CreateObjects.
		/// </summary>
		public RouletteGame(FieldContext fieldContext, LegacyUICreator uiCreator, UserData userData, SaveData saveData)
		{
			this._fieldContext = fieldContext;
			this._uiCreator = uiCreator;
			this._uiCanvas = UICanvasManager.getInstance().getCanvas(14);
			this._uiCanvasMiddle = UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME);
			this._userData = userData;
			this._saveData = saveData;
			this._areaSpotterControler = new AreaSpotterControler();
			this._betChipManager = new RouletteBetChipManager();
			this._effect = new RouletteEffectManager(UICanvasManager.getInstance().getCanvas(14));
			this._uiResource = new CasinoUIResourceCache();
			this._betCursor = new RouletteHitAreaSpotter(BettingRule.Black, 0);
			this._betCursor.SetColor(this._betSpotterColor);
			this._betCursor.SetActive(false);
			this._areaInfo = new LegacyUIRouletteAreaInfo(this._uiCanvas, this._uiCreator, this._fieldContext.messageResource);
			this._areaInfo.SetActive(false);
			this._collider = new RouletteBetCollider(this._uiCreator);
			this._collider.touchBeginCallBack = new LegacyUIGestureRecognizer.TouchBeginCallback(this.OnTouchBegin);
			this._collider.tapCallBack = new LegacyUIGestureRecognizer.TapCallback(this.OnPointerClick);
			this._collider.dragEndCallBack = new LegacyUIGestureRecognizer.DragEndCallback(this.OnDragEnd);
			this._collider.dragCallBack = new LegacyUIGestureRecognizer.DragCallback(this.OnDrag);
			this._collider.manipulatorStartCallBack = new LegacyUIGestureRecognizer.ManipulatorStartCallback(this.OnManipulatorStart);
			this._collider.manipulatorUpdateCallback = new LegacyUIGestureRecognizer.ManipulatorUpdateCallback(this.OnManipulatorUpdate);
			this._collider.SetEnableRouletteGesture(true);
			this.CreateFade();
		}

		/// <summary>
		/// Creates the remaining UI, then enters Init so that the next unblocked Update sends the
		/// enter request. The bet menu must exist before CreateObjects runs, because that method
		/// colours it by seat.
		/// </summary>
		public void Start()
		{
			this.CreateExitButton();
			this.CreateBetMenu();
			this.CreateGetMedalManager();
			this.CreateRouletteResultInfo();
			this.CreateCancelButton();
			this.CreateTouchStartLogo();
			this.CreateResultLogo();
			this.SetState(RouletteGame.StateId.Init);
		}

		/// <summary>
		/// Returns true once StateReleaseWait has destroyed the fade and set None. Because None is
		/// the default value, it also returns true before Start has been called.
		/// </summary>
		public bool IsFinished()
		{
			return this._state == RouletteGame.StateId.None;
		}

		/// <summary>
		/// Requests the three models, the effects, the chip assets, the UI textures and sound bank
		/// 3; IsLoadEnd polls each of them. It also starts a 0.5 second fade-out.
		/// </summary>
		public void Load()
		{
			this._casinoBall = ResourceManager.Load("models/gimmick/casinoball_1");
			this._casinoRoulette = ResourceManager.Load("models/gimmick/casinoroulette_1");
			this._casinoRouletteTable = ResourceManager.Load("models/gimmick/casinoroulettetable_1");
			this._effect.Load();
			this._betChipManager.Load();
			this._uiResource.Load(this._saveData);
			SoundManager.LoadBankSE(3);
			this.StartFadeOut(false, 0.5f);
		}

		public void Init()
		{
		}

		/// <summary>
		/// True only when every resource requested in Load is ready. The models are instantiated
		/// later from these handles, so states that build models must not run before this holds.
		/// </summary>
		public bool IsLoadEnd()
		{
			return this._casinoBall.IsReady() && this._casinoRoulette.IsReady() && this._casinoRouletteTable.IsReady() && this._effect.IsLoadEnd() && this._betChipManager.IsLoadEnd() && this._uiResource.IsLoadEnd() && SoundManager.IsReadyBank(3);
		}

		/// <summary>
		/// Needs the UI resources loaded, so it belongs after IsLoadEnd has returned true.
		/// </summary>
		public void LoadEnd()
		{
			this._uiResource.CreateAlphaSplitMaterial(this._uiCreator);
		}

		/// <summary>
		/// While a fade blocks updates, only the chips are drawn. Otherwise, before Release, the
		/// exit menu, chips and medal pop-ups update and then the current state's handler runs. A
		/// state that starts a plain fade and changes state therefore has its next handler run only
		/// after that fade ends.
		/// </summary>
		public void Update()
		{
			// UpdateFade is false during a fade that was started with isUpdateWithFade false. In
			// that case the chips keep drawing but no state logic runs.
			if (!this.UpdateFade())
			{
				if (this._state < RouletteGame.StateId.Release)
				{
					this._betChipManager.Draw();
				}
				return;
			}
			if (this._state < RouletteGame.StateId.Release)
			{
				this.ExitMenu();
				this._betChipManager.Update();
				this._betChipManager.Draw();
				this._getMedalManager.Update();
			}
			switch (this._state)
			{
			case RouletteGame.StateId.Init:
				this.StateInit();
				break;
			case RouletteGame.StateId.Enter:
				this.StateEnter();
				break;
			case RouletteGame.StateId.EnterWait:
				this.StateEnterWait();
				break;
			case RouletteGame.StateId.WaitPlayStart:
				this.StateWaitPlayStart();
				break;
			case RouletteGame.StateId.Bet:
				this.StateBet();
				break;
			case RouletteGame.StateId.WaitSpinStartEffectEnd:
				this.StateWaitSpinStartEffectEnd();
				break;
			case RouletteGame.StateId.Standby:
				this.StateStandby();
				break;
			case RouletteGame.StateId.Start:
				this.StateStart();
				break;
			case RouletteGame.StateId.RouletteUpdate:
				this.StateRouletteUpdate();
				break;
			case RouletteGame.StateId.RouletteEnd:
				this.StateRouletteEnd();
				break;
			case RouletteGame.StateId.Result:
				this.StateResult();
				break;
			case RouletteGame.StateId.Release:
				this.StateRelease();
				break;
			case RouletteGame.StateId.ReleaseWait:
				this.StateReleaseWait();
				break;
			}
		}

		public void Destroy()
		{
			this.Release();
		}

		/// <summary>
		/// Destroys the scene models, unloads their resources and tears down each UI part. Each
		/// part is null-checked and then nulled, so a repeated call skips it. Sound bank 3 is
		/// unloaded and the field camera restored on every call. The fade is not touched here;
		/// StateReleaseWait destroys it after the closing fade-in.
		/// </summary>
		private void Release()
		{
			if (this._casinoBallModel != null)
			{
				UnityEngine.Object.DestroyImmediate(this._casinoBallModel);
				this._casinoBallModel = null;
			}
			if (this._casinoRouletteModel != null)
			{
				UnityEngine.Object.DestroyImmediate(this._casinoRouletteModel);
				this._casinoRouletteModel = null;
			}
			if (this._casinoRouletteTableModel != null)
			{
				UnityEngine.Object.DestroyImmediate(this._casinoRouletteTableModel);
				this._casinoRouletteTableModel = null;
			}
			if (this._casinoBall != null)
			{
				ResourceManager.UnloadImmidiate(this._casinoBall);
				this._casinoBall = null;
			}
			if (this._casinoRoulette != null)
			{
				ResourceManager.UnloadImmidiate(this._casinoRoulette);
				this._casinoRoulette = null;
			}
			if (this._casinoRouletteTable != null)
			{
				ResourceManager.UnloadImmidiate(this._casinoRouletteTable);
				this._casinoRouletteTable = null;
			}
			if (this._medalHeader != null)
			{
				this._medalHeader.Destroy();
				this._medalHeader = null;
			}
			if (this._betMenu != null)
			{
				this._betMenu.Destroy();
				this._betMenu = null;
			}
			if (this._getMedalManager != null)
			{
				this._getMedalManager.Destroy();
				this._getMedalManager = null;
			}
			if (this._betTimer != null)
			{
				this._betTimer.Destroy();
				this._betTimer = null;
			}
			if (this._playerInfo != null)
			{
				this._playerInfo.Destroy();
				this._playerInfo = null;
			}
			if (this._exitButton != null)
			{
				this._exitButton.Destroy();
				this._exitButton = null;
			}
			if (this._exitPopup != null)
			{
				this._exitPopup.setDestroyImmediately();
				this._exitPopup = null;
			}
			if (this._waitPlayStartLogo != null)
			{
				this._waitPlayStartLogo.Destroy();
				this._waitPlayStartLogo = null;
			}
			if (this._areaSpotterControler != null)
			{
				this._areaSpotterControler.Destroy();
				this._areaSpotterControler = null;
			}
			if (this._modelSpotter != null)
			{
				this._modelSpotter.Destroy();
				this._modelSpotter = null;
			}
			if (this._betChipManager != null)
			{
				this._betChipManager.Destroy();
				this._betChipManager = null;
			}
			if (this._collider != null)
			{
				this._collider.SetEnableRouletteGesture(false);
				this._collider.Destroy();
				this._collider = null;
			}
			if (this._cancelButton != null)
			{
				this._cancelButton.Destroy();
				this._cancelButton = null;
			}
			if (this._resultLogo != null)
			{
				this._resultLogo.Destroy();
				this._resultLogo = null;
			}
			if (this._resultInfo != null)
			{
				this._resultInfo.Destoy();
				this._resultInfo = null;
			}
			if (this._betCursor != null)
			{
				this._betCursor.Destroy();
				this._betCursor = null;
			}
			if (this._areaInfo != null)
			{
				this._areaInfo.Destroy();
				this._areaInfo = null;
			}
			if (this._fieldContext.connectingIcon.IsActive())
			{
				this._fieldContext.connectingIcon.Hide();
			}
			if (this._alert != null)
			{
				this._alert.setDestroyImmediately();
				this._alert = null;
			}
			if (this._effect != null)
			{
				this._effect.Destroy();
				this._effect = null;
			}
			if (this._spinStartLogo != null)
			{
				this._spinStartLogo.Destroy();
				this._spinStartLogo = null;
			}
			if (this._uiResource != null)
			{
				this._uiResource.Destroy();
				this._uiResource = null;
			}
			SoundManager.UnloadBank(3);
			CameraManager.SetFieldCamera(false);
		}

		/// <summary>
		/// Stores the state before running its entry action, so actions such as SendRetryReq
		/// already see the new state. WaitPlayStart sends a retry request, Bet warns when medals
		/// sit at the cap, Start sends the spin request, Result begins the hit-area step and asks
		/// for rewards, and Release starts the closing fade-out.
		/// </summary>
		private void SetState(RouletteGame.StateId id)
		{
			this._state = id;
			switch (id)
			{
			case RouletteGame.StateId.Enter:
				break;
			case RouletteGame.StateId.EnterWait:
				break;
			case RouletteGame.StateId.WaitPlayStart:
				this.SendRetryReq();
				break;
			case RouletteGame.StateId.Bet:
				// 2147483647 is int.MaxValue, so this alert shows only when the medal count is
				// exactly at the largest int.
				if (this._userData.inventory.casinoMedal.money == 2147483647)
				{
					this.ShowAlert(RouletteGame.AlertType.HaveMedalLimitOver);
				}
				break;
			case RouletteGame.StateId.Standby:
				break;
			case RouletteGame.StateId.Start:
				this.SendRouletteStart();
				break;
			case RouletteGame.StateId.RouletteUpdate:
				break;
			case RouletteGame.StateId.RouletteEnd:
				break;
			case RouletteGame.StateId.Result:
				this.SetResultState(RouletteGame.ResultState.ShowHitArea);
				this.SendRewardReq();
				break;
			case RouletteGame.StateId.Release:
				this.StartFadeOut(false, 0.5f);
				break;
			}
		}

		/// <summary>
		/// Sends the enter request and creates the player seats, then waits in Enter.
		/// RecvEnterEvent moves on to EnterWait when the reply does not report FailureEnter.
		/// </summary>
		private void StateInit()
		{
			this.SendEnterReq();
			this._playerInfo = new RoulettePlayerInfo(this._uiCanvas, this._uiCreator, this._fieldContext.messageResource, this._uiResource);
			this.SetState(RouletteGame.StateId.Enter);
		}

		/// <summary>
		/// A failed enter is the only alert raised while in Enter. Once the player answers it, the
		/// game closes through Release.
		/// </summary>
		private void StateEnter()
		{
			if (this._alertType != RouletteGame.AlertType.None)
			{
				int result = this._alert.getResult();
				if (result != -1)
				{
					this._alert.setSuspendImmediately();
					this._alertType = RouletteGame.AlertType.None;
					this.SetState(RouletteGame.StateId.Release);
				}
			}
		}

		/// <summary>
		/// Always changes state before returning, so it runs once per entry. On first use it hides
		/// field characters, places the table, switches to the roulette camera, turns off bloom and
		/// shadows and builds the wait logo. It then shows the bet UI and fades in. It moves to
		/// WaitPlayStart if the room's round has not begun, and to Bet otherwise.
		/// </summary>
		private void StateEnterWait()
		{
			if (!this._isInit)
			{
				// StateRelease sets the same mask back with SetCullingMask.
				CameraManager.ClearCullingMask(16384);
				for (int i = 0; i < this._fieldContext.characterManager.GetCharacterCount(); i++)
				{
					Character characterByIndex = this._fieldContext.characterManager.GetCharacterByIndex(i);
					characterByIndex.SetActive(false);
				}
				_casinoRouletteTableModel= InstantiateCasinoRouletteTable();
				this._casinoRouletteTableModel.transform.position = RouletteUtility.AREA_CENTER + OFFSET_TO_MODEL_CENTER;
				this._casinoRouletteTableModel.transform.eulerAngles = new UnityEngine.Vector3(0f, 180f, 0f);
				CameraManager.SetRouletteCamera(false);
				this._camera = CameraManager.CameraRoulette;
				this._fieldContext.mapManager.SetBloomEnabled(false);
				this._saveData.configData.ApplyShadow(false, this._fieldContext.mapManager);
				this._isInit = true;
				if (this._waitPlayStartLogo == null)
				{
					this._waitPlayStartLogo = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, this._uiCreator);
					this._waitPlayStartLogo.SetParent(this._uiCanvas.canvasTransform);
					this._waitPlayStartLogo.SetAnchor(RectTransformAnchor.Center);
					this._waitPlayStartLogo.baseImage.SetImage(this._uiResource.GetResource(CasinoUIResourceCache.Type.Casino));
					this._waitPlayStartLogo.baseImage.SetUVPixel(384, 88, 56, 152);
					this._waitPlayStartLogo.baseImage.SetNinePatchBorder(24f, 0f, 24f, 0f);
					this._waitPlayStartLogo.SetSize(460f, 152f);
					this._waitPlayStartLogo.SetFontSize(22);
					this._waitPlayStartLogo.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
					this._waitPlayStartLogo.SetText(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_WARNING_CANT_JOIN_GAME));
					this._waitPlayStartLogo.SetEnableControl(false);
					this._waitPlayStartLogo.SetActive(false);
				}
			}
			this._camera.SetBet();
			this.CreateObjects();
			this._exitButton.SetActive(true);
			this._betMenu.SetVisiable(true);
			this.StartFadeIn(false, 0.5f);
			// Reads the packet cached by RecvEnterEvent, which is what moved the game into this
			// state.
			if (this._cachedPacket.RoomInfo.roomState == CasinoRouletteRoomState.BeforeStart)
			{
				this._waitPlayStartLogo.SetActive(true);
				this.SetState(RouletteGame.StateId.WaitPlayStart);
			}
			else
			{
				this.SetState(RouletteGame.StateId.Bet);
			}
		}

		/// <summary>
		/// Only seat updates run here. RecvRetryEvent leaves this state by switching to Bet.
		/// </summary>
		private void StateWaitPlayStart()
		{
			this._playerInfo.Update();
		}

		/// <summary>
		/// The bet timer ends betting. On expiry any open alert is destroyed, and the spin-start
		/// effect, sounds and logo begin the 3-second animation of WaitSpinStartEffectEnd. Before
		/// expiry, an open alert takes all input until it is answered. Otherwise the bet menu
		/// updates, and a pushed cancel button hides itself and asks the server to erase this
		/// player's bets.
		/// </summary>
		private void StateBet()
		{
			this._betTimer.Update();
			this._betCursor.Update();
			this._collider.Update();
			this._playerInfo.Update();
			if (this._betTimer.IsTimerEnd())
			{
				this._betTimer.StopTimer();
				this.SetState(RouletteGame.StateId.WaitSpinStartEffectEnd);
				if (this._alert != null)
				{
					this._alert.setDestroyImmediately();
					this._alert = null;
					this._alertType = RouletteGame.AlertType.None;
				}
				this._effect.PlayEffect(RouletteEffectManager.EffectID.SpinStart);
				SoundManager.PlaySE(3821);
				int num = SoundManager.PlaySE(3825);
				SoundManager.SetPlayDelayTrack(num, 1f);
				this.CreateAndEffectStartSpinStartLogo();
				this._betCursor.SetActive(false);
				this._areaInfo.SetActive(false);
				// Must match the 3f that StateWaitSpinStartEffectEnd subtracts from to get elapsed
				// time.
				this._spinAnimWaitTimeMax = 3f;
			}
			else
			{
				if (this._alertType != RouletteGame.AlertType.None)
				{
					int result = this._alert.getResult();
					if (result != -1)
					{
						this._alert.setSuspendImmediately();
						this._alertType = RouletteGame.AlertType.None;
					}
					return;
				}
				this._betMenu.Update();
				if (this._cancelButton.GetPushedFlag())
				{
					this._cancelButton.SetVisiable(false);
					this.SendBetErasureReq();
				}
			}
		}

		/// <summary>
		/// Elapsed time is 3 minus the countdown. Between 0.467 s and 1.1 s the logo drops from
		/// height num to the centre with a back ease. Between 2.767 s and 3 s it grows from scale 1
		/// to 3 while its alpha goes from 1 to 0. Once the countdown passes 0 the logo hides and a
		/// fade-out starts, so StateStandby runs only after the screen is covered.
		/// </summary>
		private void StateWaitSpinStartEffectEnd()
		{
			this._playerInfo.Update();
			this.UpdateAlert();
			this._spinAnimWaitTimeMax -= Time.deltaTime;
			// Starting height is half of the canvas height plus the logo height, but at least
			// 1500. For example, a 720 canvas with the 122 logo gives 421, so 1500 is used.
			float num = Mathf.Max((this._uiCanvasMiddle.getHeight() + this._spinStartLogo.GetSize().y) * 0.5f, 1500f);
			float t = Mathf.InverseLerp(0.467f, 1.1f, 3f - this._spinAnimWaitTimeMax);
			// BackEaseOut overshoots past 1, which makes the Lerp briefly negative. Abs folds that
			// overshoot back above the centre.
			float num2 = MathHelper.Abs(MathHelper.Lerp(num, 0f, EaseHelper.BackEaseOut(t)));
			this._spinStartLogo.SetPosition(0f, num2);
			float t2 = Mathf.InverseLerp(2.767f, 3f, 3f - this._spinAnimWaitTimeMax);
			float scale = MathHelper.Lerp(1f, 3f, t2);
			this._spinStartLogo.SetScale(scale);
			float alpha = MathHelper.Lerp(1f, 0f, t2);
			this._spinStartLogo.SetAlphaColor(alpha);
			if (this._spinAnimWaitTimeMax < 0f)
			{
				this._spinStartLogo.SetActive(false);
				this.StartFadeOut(false, 0.5f);
				this.SetState(RouletteGame.StateId.Standby);
				this._effect.StopEffect();
			}
		}

		/// <summary>
		/// Hides the bet UI, instantiates or reuses the ball and wheel, and hands this player's bet
		/// points to the model spotter. It then resets the wheel rotation, ball angle, radius and
		/// speeds before moving to Start. The animation itself begins only when
		/// RecvRouletteStartEvent handles a successful reply.
		/// </summary>
		private void StateStandby()
		{
			this._betTimer.SetVisiable(false);
			this._cancelButton.SetVisiable(false);
			this._betMenu.SetVisiable(false);
			this._playerInfo.SetVisiable(false);
			this._areaInfo.SetActive(false);
			this._casinoBallModel =InstantiateCasinoBall();
			this._casinoRouletteModel= InstantiateCasinoRoulette1();
			this._casinoRouletteModel.transform.localPosition = new Vector3(-306.83f, 1f, -17.57f);
			this._casinoBallModel.transform.localPosition = this._casinoRouletteModel.transform.position + UnityEngine.Vector3.up * 0.22f + UnityEngine.Vector3.right * 0.65276f * Mathf.Sin(this._angleFromRoulette * 0.017453292f) + UnityEngine.Vector3.forward * 0.65276f * Mathf.Cos(this._angleFromRoulette * 0.017453292f);
			if (this._casinoRouletteModelRotation == null)
			{
				// The turning part of the wheel is taken as the model's second child. It and the
				// model spotter are created on the first spin and reused after that.
				this._casinoRouletteModelRotation = this._casinoRouletteModel.transform.GetChild(1).gameObject;
				this._modelSpotter = new RouletteModelHitAreaSpotter(this._casinoRouletteModelRotation);
			}
			this._modelSpotter.SetBetPointData(this._betChipManager.GetRouletteBetPlayerInfo(this._saveData.GetPlayer().id).GetBetChipJagList());
			this._casinoRouletteModelRotation.transform.localEulerAngles = this.FirstEulerAngles;
			this._angleFromRoulette = 0f;
			this._distanceFromRouletteCenter = 1.22f;
			this._ballSpeed = 80f;
			this._rouletteSpeed = 40f;
			this._rouletteState = RouletteGame.RouletteState.DecelerationAndApploachPocket;
			this.SetState(RouletteGame.StateId.Start);
		}

		/// <summary>
		/// Waits for the RouletteStart reply. Every 0.5 s, if the cached packet is a failed
		/// RouletteStart, the request is sent again; any other cached packet only resets the
		/// countdown. A successful reply leaves this state through RecvRouletteStartEvent.
		/// </summary>
		private void StateStart()
		{
			this.UpdateAlert();
			if (this._startReqResendingTime < 0f)
			{
				if (this._cachedPacket != null)
				{
					if (this._cachedPacket.Operation == CasinoRouletteOperationCode.RouletteStart && this._cachedPacket.Result == CasinoRouletteResult.Failure)
					{
						this.SendRouletteStart();
					}
					this._startReqResendingTime = 0.5f;
				}
			}
			else
			{
				this._startReqResendingTime -= Time.deltaTime;
			}
		}

		/// <summary>
		/// Runs once the 0.3 s fade-out started at WaitResult has covered the screen. It hides the
		/// result number, restores the bet view and camera, and fades back in before Result.
		/// </summary>
		private void StateRouletteEnd()
		{
			this._resultInfo.SetVisiable(false);
			this._betMenu.SetVisiable(true);
			this._playerInfo.SetVisiable(true);
			this._betCursor.SetActive(false);
			this._modelSpotter.Clear();
			this.StartFadeIn(false, 0.3f);
			this._camera.SetBet();
			this.SetState(RouletteGame.StateId.Result);
		}

		/// <summary>
		/// Waits for the fade-out started by SetState(Release). It then restores the culling mask,
		/// characters, bloom and shadow settings, starts a fade-in and frees everything through
		/// Release.
		/// </summary>
		private void StateRelease()
		{
			if (!this._fade.IsPlaying())
			{
				CameraManager.SetCullingMask(16384);
				for (int i = 0; i < this._fieldContext.characterManager.GetCharacterCount(); i++)
				{
					Character characterByIndex = this._fieldContext.characterManager.GetCharacterByIndex(i);
					characterByIndex.SetActive(true);
				}
				this._fieldContext.mapManager.SetBloomEnabled(true);
				this._saveData.configData.ApplyShadow(this._fieldContext.mapManager);
				this.StartFadeIn(false, 0.5f);
				this.Release();
				this.SetState(RouletteGame.StateId.ReleaseWait);
			}
		}

		/// <summary>
		/// After the closing fade-in ends, destroys the fade and sets None, which makes IsFinished
		/// return true.
		/// </summary>
		private void StateReleaseWait()
		{
			if (!this._fade.IsPlaying())
			{
				this.DestroyFade();
				this.SetState(RouletteGame.StateId.None);
			}
		}

		/// <summary>
		/// Runs the entry work of the step and then stores it. Steps that time an animation set
		/// _resultWaitTime to 1 second.
		/// </summary>
		private void SetResultState(RouletteGame.ResultState resultState)
		{
			switch (resultState)
			{
			case RouletteGame.ResultState.ShowHitArea:
			{
				this._areaSpotterControler.ShowHitArea(this._rouletteResult, this._resultSpotterColor);
				this._resultWaitTime = 1f;
				// Compares the inventory medal count with the count shown in the header. A rise
				// plays sound 3823. No change plays the lose effect and logo only when this player
				// has a bet. With no bet, nothing plays.
				int num = this._userData.inventory.casinoMedal.money - this._medalHeader.GetDisPlayMedalNum();
				if (0 < num)
				{
					SoundManager.PlaySE(3823);
				}
				else if (num == 0 && this._betChipManager.GetRouletteBetPlayerInfo(this._saveData.GetPlayer().id).GetIsBet())
				{
					SoundManager.PlaySE(3824);
					this._effect.PlayEffect(RouletteEffectManager.EffectID.Lose);
					this.CreateResultLoseLogo();
				}
				break;
			}
			case RouletteGame.ResultState.WaitReward:
				break;
			case RouletteGame.ResultState.ExitNotHitBetChip:
				// Starts the out animation for bet chips that did not match the winning number.
				// ExitNotHitBetChip waits for it to finish.
				this._betChipManager.StartOutAnimationWithNotHitBetInfo(this._rouletteResult);
				this._resultWaitTime = 1f;
				break;
			case RouletteGame.ResultState.CreateRewardBetChip:
				this._betChipManager.CreateHitBetChipForReward();
				// The win effect, sound and logo play only when the inventory holds more medals
				// than the header shows.
				if (this._medalHeader.GetDisPlayMedalNum() < this._userData.inventory.casinoMedal.money)
				{
					this._effect.PlayEffect(RouletteEffectManager.EffectID.Win);
					SoundManager.PlaySE(3822);
					this.CreateResultWinLogo();
				}
				this._resultWaitTime = 1f;
				break;
			case RouletteGame.ResultState.MoveBetChipToPlayerInfo:
				this._resultWaitTime = 1f;
				break;
			case RouletteGame.ResultState.ShowRewardDetail:
				break;
			case RouletteGame.ResultState.WaitResultEnd:
				// Asks the server to reopen betting. RecvRetryEvent then moves the game back to
				// Bet and leaves Result.
				this.SendRetryReq();
				break;
			}
			this._resultState = resultState;
		}

		/// <summary>
		/// Updates the hit-area spotter, seats and alert, then runs the current result step. Each
		/// step moves to the next through SetResultState, except WaitResultEnd, which waits for the
		/// retry reply.
		/// </summary>
		private void StateResult()
		{
			this._areaSpotterControler.Update();
			this._playerInfo.Update();
			this.UpdateAlert();
			switch (this._resultState)
			{
			case RouletteGame.ResultState.ShowHitArea:
				this.ShowHitArea();
				break;
			case RouletteGame.ResultState.WaitReward:
				this.WaitReward();
				break;
			case RouletteGame.ResultState.ExitNotHitBetChip:
				this.ExitNotHitBetChip();
				break;
			case RouletteGame.ResultState.CreateRewardBetChip:
				this.CreateRewardBetChip();
				break;
			case RouletteGame.ResultState.MoveBetChipToPlayerInfo:
				this.MoveBetChipToPlayerInfo();
				break;
			case RouletteGame.ResultState.ShowRewardDetail:
				this.ShowRewardDetail();
				break;
			case RouletteGame.ResultState.WaitResultEnd:
				this.WaitResultEnd();
				break;
			}
		}

		/// <summary>
		/// Counts down the 1 second set on entry. If a result logo is showing, it grows by
		/// BackEaseOut of elapsed time, so its scale input goes from 0 to 1.
		/// </summary>
		private void ShowHitArea()
		{
			this._resultWaitTime -= Time.deltaTime;
			if (this._resultLogo.IsActive())
			{
				this._resultLogo.SetScale(EaseHelper.BackEaseOut(1f - this._resultWaitTime));
			}
			if (this._resultWaitTime < 0f)
			{
				this._effect.StopEffect();
				this.SetResultState(RouletteGame.ResultState.WaitReward);
			}
		}

		/// <summary>
		/// Holds until RecvRewardEvent has cached a Reward packet.
		/// </summary>
		private void WaitReward()
		{
			if (this._cachedPacket.Operation == CasinoRouletteOperationCode.Reward)
			{
				this.SetResultState(RouletteGame.ResultState.ExitNotHitBetChip);
			}
		}

		/// <summary>
		/// While the losing chips leave, the result logo's alpha equals the remaining time and
		/// falls from 1 to 0. When the chip animation ends, the logo is hidden and the reward step
		/// begins. SetResultState calls CreateHitBetChipForReward before
		/// ClearBetInfoWithOutHitBetInfo runs.
		/// </summary>
		private void ExitNotHitBetChip()
		{
			if (this._resultLogo.IsActive())
			{
				if (this._resultWaitTime < 0f)
				{
					this._resultLogo.SetActive(false);
				}
				else
				{
					this._resultWaitTime -= Time.deltaTime;
					this._resultLogo.SetAlphaColor(this._resultWaitTime);
				}
			}
			if (!this._betChipManager.GetIsAnimation())
			{
				if (this._resultLogo.IsActive())
				{
					this._resultLogo.SetActive(false);
				}
				this.SetResultState(RouletteGame.ResultState.CreateRewardBetChip);
				this._betChipManager.ClearBetInfoWithOutHitBetInfo(this._rouletteResult);
			}
		}

		/// <summary>
		/// After the 1-second countdown, starts a reward chip animation toward each of the 4 seats
		/// whose character id is not 0.
		/// </summary>
		private void CreateRewardBetChip()
		{
			this._resultWaitTime -= Time.deltaTime;
			if (this._resultLogo.IsActive())
			{
				this._resultLogo.SetScale(EaseHelper.BackEaseOut(1f - this._resultWaitTime));
			}
			if (this._resultWaitTime < 0f)
			{
				for (int i = 0; i < 4; i++)
				{
					if (this._playerInfo.GetCharacterIDByIndex(i) != 0)
					{
						this._betChipManager.StartRewardAnimation(i, this._playerInfo.GetWorldPositionByIndex(i));
					}
				}
				this.SetResultState(RouletteGame.ResultState.MoveBetChipToPlayerInfo);
			}
		}

		/// <summary>
		/// After the chips reach the seats, the bet info is cleared. For each seat matched to a
		/// player in the reward packet, a medal pop-up shows the gain over the seat's displayed
		/// count. The new counts are then applied, and the effect and logo are stopped before
		/// ShowRewardDetail.
		/// </summary>
		private void MoveBetChipToPlayerInfo()
		{
			if (this._resultLogo.IsActive())
			{
				if (this._resultWaitTime < 0f)
				{
					this._resultLogo.SetActive(false);
				}
				else
				{
					this._resultWaitTime -= Time.deltaTime;
					this._resultLogo.SetAlphaColor(this._resultWaitTime);
				}
			}
			if (!this._betChipManager.GetIsAnimation())
			{
				this._betChipManager.ClearBetInfo();
				int num = this._cachedPacket.PlayerData.Length;
				int num2 = 0;
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < num; j++)
					{
						if (this._playerInfo.GetCharacterIDByIndex(i) == this._cachedPacket.PlayerData[j].characterId)
						{
							// For example, a seat showing 100 with totalMedal 160 in the packet
							// requests a pop-up of 60. A total of 90 gives -10, which shows
							// nothing.
							num2 = this._cachedPacket.PlayerData[j].totalMedal - this._playerInfo.GetMedalNumByIndex(i);
							if (0 < num2)
							{
								this._getMedalManager.RequestCreateGetMedalInfo(this._playerInfo.GetPositionByIndex(i), num2);
							}
						}
					}
				}
				// Must come after the gain loop, because the loop reads the seat counts that this
				// call overwrites.
				this.UpdateMedalUI(this._cachedPacket);
				this._playerInfo.ResetMedalUseNum();
				if (this._resultLogo.IsActive())
				{
					this._resultLogo.SetActive(false);
				}
				this._effect.StopEffect();
				this.SetResultState(RouletteGame.ResultState.ShowRewardDetail);
			}
		}

		/// <summary>
		/// Removes the hit-area highlight and moves directly to WaitResultEnd.
		/// </summary>
		private void ShowRewardDetail()
		{
			this._areaSpotterControler.Destroy();
			this.SetResultState(RouletteGame.ResultState.WaitResultEnd);
		}

		/// <summary>
		/// Nothing runs here; RecvRetryEvent leaves Result by setting Bet.
		/// </summary>
		private void WaitResultEnd()
		{
		}

		/// <summary>
		/// Adds each listed player's chips and sets that player's seat count. For this player the
		/// header also updates, except when _cachedPacket, not the packet argument, is a Reward.
		/// After that, the cancel button is shown if this player has bet info and a bet placed.
		/// </summary>
		private void UpdateMedalUI(CasinoRouletteEvent packet)
		{
			int num = packet.PlayerData.Length;
			for (int i = 0; i < num; i++)
			{
				this._betChipManager.AddBetChip(packet.PlayerData[i]);
				if (packet.PlayerData[i].characterId == this._saveData.GetPlayer().id)
				{
					if (this._cachedPacket.Operation != CasinoRouletteOperationCode.Reward)
					{
						this._medalHeader.SetMedalNum(packet.PlayerData[i].totalMedal);
					}
					this._playerInfo.SetMedalNumByCharacterID(packet.PlayerData[i].characterId, packet.PlayerData[i].totalMedal);
				}
				else
				{
					this._playerInfo.SetMedalNumByCharacterID(packet.PlayerData[i].characterId, packet.PlayerData[i].totalMedal);
				}
			}
			RoulettePlayerBetInfo rouletteBetPlayerInfo = this._betChipManager.GetRouletteBetPlayerInfo(this._saveData.GetPlayer().id);
			if (rouletteBetPlayerInfo == null)
			{
				return;
			}
			if (rouletteBetPlayerInfo.GetIsBet())
			{
				this._cancelButton.SetVisiable(true);
			}
		}

		/// <summary>
		/// Does nothing while an alert is open or before the exit button exists. With the
		/// confirmation open, result 1 sends the exit request and suspends the popup while leaving
		/// input disabled. Result 0 closes it and re-enables gestures, the bet menu and the cancel
		/// button. Otherwise the exit button or the back action opens it and disables those
		/// controls.
		/// </summary>
		private void ExitMenu()
		{
			if (this._exitButton == null || this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			if (this._bootExitPopup)
			{
				int result = this._exitPopup.getResult();
				if (result == 1)
				{
					this.SendExitReq();
					this._exitPopup.setSuspendImmediately();
				}
				else if (result == 0)
				{
					this._bootExitPopup = false;
					this._exitPopup.setSuspendImmediately();
					this._collider.SetEnableRouletteGesture(true);
					this._betMenu.SetEnableControl(true);
					this._cancelButton.SetEnableControl(true);
				}
			}
			else if (this._exitButton.GetPushedFlag() || KeyConfig.ActionBackDown())
			{
				SoundManager.PlaySE(1004);
				this._bootExitPopup = true;
				this._collider.SetEnableRouletteGesture(false);
				this._betMenu.SetEnableControl(false);
				this._cancelButton.SetEnableControl(false);
				this.CreateExitPopup();
			}
		}

		/// <summary>
		/// The fade lives on canvas 27 and is forced into its faded-in state at creation.
		/// </summary>
		private void CreateFade()
		{
			this._fade = new UIFade(UICanvasManager.getInstance().getCanvas(27));
			UIGlobal.uiManager.instantiateAndAdd(this._fade);
			this._fade.ForceFadeIn();
		}

		public void DestroyFade()
		{
			if (this._fade != null)
			{
				this._fade.setDestroyImmediately();
				this._fade = null;
			}
		}

		/// <summary>
		/// Does nothing while a fade is playing. In that case the request is dropped and
		/// _isUpdateWithFade keeps its previous value.
		/// </summary>
		private void StartFadeOut(bool isUpdateWithFade, float duration)
		{
			if (this._fade.IsPlaying())
			{
				return;
			}
			this._fade.FadeOut(duration);
			this._isUpdateWithFade = isUpdateWithFade;
		}

		private void StartFadeIn(bool isUpdateWithFade, float duration)
		{
			if (this._fade.IsPlaying())
			{
				return;
			}
			this._fade.FadeIn(duration);
			this._isUpdateWithFade = isUpdateWithFade;
		}

		/// <summary>
		/// True when no fade plays, or when the playing fade was started with isUpdateWithFade.
		/// Update runs state logic only when this is true.
		/// </summary>
		private bool UpdateFade()
		{
			return !this._fade.IsPlaying() || this._isUpdateWithFade;
		}

		/// <summary>
		/// Resets the stage timer for the timed stages. StopRoulette also shows the winning number
		/// and plays sound 3826 as the ball settles.
		/// </summary>
		private void SetRouletteState(RouletteGame.RouletteState rouletteState)
		{
			switch (rouletteState)
			{
			case RouletteGame.RouletteState.DecelerationAndApploachPocket:
				this._rouletteAnimationTimeCount = 0f;
				break;
			case RouletteGame.RouletteState.IntoTargetPocket:
				this._rouletteAnimationTimeCount = 0f;
				break;
			case RouletteGame.RouletteState.StopRoulette:
				this._rouletteAnimationTimeCount = 0f;
				this._resultInfo.SetRouletteResult(this._rouletteResult);
				this._resultInfo.SetVisiable(true);
				SoundManager.PlaySE(3826);
				break;
			case RouletteGame.RouletteState.WaitResult:
				break;
			}
			this._rouletteState = rouletteState;
		}

		/// <summary>
		/// Every frame, moves the ball and turns the wheel with the current speeds, then lets the
		/// current stage adjust those speeds. WaitResult hands over to RouletteEnd behind a 0.3 s
		/// fade-out. This state runs during the 1 s fade-in that RecvRouletteStartEvent starts with
		/// isUpdateWithFade true.
		/// </summary>
		private void StateRouletteUpdate()
		{
			float deltaTime = Time.deltaTime;
			this.UpdateAlert();
			this.BallPosUpdate(deltaTime);
			this.RouletteUpdate(deltaTime);
			this._modelSpotter.Update();
			switch (this._rouletteState)
			{
			case RouletteGame.RouletteState.DecelerationAndApploachPocket:
				this.DecelerationAndApploachPocket(deltaTime);
				break;
			case RouletteGame.RouletteState.IntoTargetPocket:
				this.IntoTargetPocket(deltaTime);
				break;
			case RouletteGame.RouletteState.StopRoulette:
				this.StopRoulette(deltaTime);
				break;
			case RouletteGame.RouletteState.WaitResult:
				this.SetState(RouletteGame.StateId.RouletteEnd);
				this.StartFadeOut(false, 0.3f);
				break;
			}
		}

		/// <summary>
		/// The angle advances by speed times deltaTime. The position is the wheel centre, raised by
		/// the height from BallHeightWithDistanceFromCenter, plus radius times sin and cos of the
		/// angle on x and z; 0.017453292 converts degrees to radians. For example, angle 90 and
		/// radius 1 place the ball 1 unit along +x.
		/// </summary>
		private void BallPosUpdate(float deltaTime)
		{
			this._angleFromRoulette += this._ballSpeed * deltaTime;
			this._casinoBallModel.transform.localPosition = this._casinoRouletteModel.transform.localPosition + Vector3.up * this.BallHeightWithDistanceFromCenter(this._distanceFromRouletteCenter) + Vector3.right * this._distanceFromRouletteCenter * Mathf.Sin(this._angleFromRoulette * 0.017453292f) + Vector3.forward * this._distanceFromRouletteCenter * Mathf.Cos(this._angleFromRoulette * 0.017453292f);
		}

		/// <summary>
		/// Turns the wheel by minus its speed in degrees per second about its up axis.
		/// </summary>
		private void RouletteUpdate(float deltaTime)
		{
			this._casinoRouletteModelRotation.transform.Rotate(Vector3.up, -this._rouletteSpeed * deltaTime);
		}

		/// <summary>
		/// Over DecelerationTime the ball slows from 80 to 50 degrees per second, and its radius
		/// shrinks from 1.22 to 0.95276, which is the pocket radius plus 0.3. At 1 s of 2, the
		/// speed is 65 and the radius about 1.086. Past the end, the camera switches to follow the
		/// ball.
		/// </summary>
		private void DecelerationAndApploachPocket(float deltaTime)
		{
			this._rouletteAnimationTimeCount += deltaTime;
			this._ballSpeed = MathHelper.Lerp(80f, 50f, Mathf.Clamp01(this._rouletteAnimationTimeCount / this.DecelerationTime));
			this._distanceFromRouletteCenter = MathHelper.Lerp(1.22f, 0.95276004f, Mathf.Clamp01(this._rouletteAnimationTimeCount / this.DecelerationTime));
			if (this.DecelerationTime < this._rouletteAnimationTimeCount)
			{
				this.SetRouletteState(RouletteGame.RouletteState.IntoTargetPocket);
				this._camera.SetRouletteEnd(this._casinoBallModel.transform);
			}
		}

		/// <summary>
		/// Over IntoPocketTime the ball slows from 50 to 1 degree per second, while its radius
		/// bounces in from 0.95276 to 0.73276. There is no stop check until the radius is at most
		/// 0.75276. After that, the ball stops as soon as it is within 1 degree of the winning
		/// pocket, and the spinning sound ends.
		/// </summary>
		private void IntoTargetPocket(float deltaTime)
		{
			this._rouletteAnimationTimeCount += deltaTime;
			this._ballSpeed = MathHelper.Lerp(50f, 1f, Mathf.Clamp01(this._rouletteAnimationTimeCount / this.IntoPocketTime));
			this._distanceFromRouletteCenter = MathHelper.Lerp(0.95276004f, 0.73276f, EaseHelper.BounceEaseOut(Mathf.Clamp01(this._rouletteAnimationTimeCount / this.IntoPocketTime)));
			if (0.75276005f < this._distanceFromRouletteCenter)
			{
				return;
			}
			float num = MathHelper.Abs(Mathf.DeltaAngle(this._angleFromRoulette, this.GetBallPositionWithRouletteResult()));
			if (num < 1f)
			{
				SoundManager.StopTrack(this._rouletteSpinningSoundId);
				this._ballSpeed = 0f;
				this.SetRouletteState(RouletteGame.RouletteState.StopRoulette);
			}
		}

		/// <summary>
		/// The wheel slows linearly from 40 to 0 degrees per second over StopRouletteTime. Each
		/// frame the radius closes 1% of its remaining gap to 0.65276. After 3 s the wheel speed is
		/// pinned at 0 and the spin reaches WaitResult.
		/// </summary>
		private void StopRoulette(float deltaTime)
		{
			this._rouletteAnimationTimeCount += deltaTime;
			this._rouletteSpeed = MathHelper.Lerp(40f, 0f, Mathf.Clamp01(this._rouletteAnimationTimeCount / this.StopRouletteTime));
			this._distanceFromRouletteCenter = MathHelper.Lerp(this._distanceFromRouletteCenter, 0.65276f, 0.01f);
			if (this.StopRouletteTime < this._rouletteAnimationTimeCount)
			{
				this._rouletteSpeed = 0f;
				this.SetRouletteState(RouletteGame.RouletteState.WaitResult);
			}
			this._resultInfo.Update();
			// Setting the ball speed to minus the wheel speed makes the ball angle change by the
			// same amount the wheel's Rotate call turns it. The ball therefore rides along in its
			// pocket.
			this.SynchronizeBallSpeedAndRouletteSpeed();
		}

		private void SetBallAngle(float angle)
		{
			this._angleFromRoulette = angle;
		}

		/// <summary>
		/// The pocket angle is the index times 9.72973 (360/37), minus how far the wheel has turned
		/// from 180. For example, index 3 gives 29.19; with the wheel at y 150 the turn is 30, so
		/// the target is -0.81 degrees. DeltaAngle in IntoTargetPocket handles wrap-around.
		/// </summary>
		private float GetBallPositionWithRouletteResult()
		{
			float num = 9.72973f * _rouletteResultConvetedIndex;
			float num2 = this.FirstEulerAngles.y - this._casinoRouletteModelRotation.transform.localEulerAngles.y;
			return num - num2;
		}

		private void SynchronizeBallSpeedAndRouletteSpeed()
		{
			this._ballSpeed = -this._rouletteSpeed;
		}

		/// <summary>
		/// The height is flat at 0.22 for radii just around the pocket ring, from above 0.64276 up
		/// to 0.70276. Outside that band it rises linearly on either side. For example, radius 1.22
		/// gives about 0.377, radius 0.68 gives 0.22, and radius 0.60 gives about 0.231.
		/// </summary>
		private float BallHeightWithDistanceFromCenter(float distanceFromCenter)
		{
			float result = 0f;
			if (0.70276004f < distanceFromCenter)
			{
				result = 0.22f + 0.25479f * (distanceFromCenter - 0.65276f + 0.05f);
			}
			else if (0.64276004f < distanceFromCenter)
			{
				result = 0.22f;
			}
			else
			{
				result = 0.22f + 0.2543167f * (0.64276004f - distanceFromCenter);
			}
			return result;
		}

		/// <summary>
		/// Linear search of the 37-entry wheel order. If the number is not found, the index keeps
		/// its previous value.
		/// </summary>
		private void ConvRouletteResultToBallPositionIndex()
		{
			for (int i = 0; i < 37; i++)
			{
				if (RouletteUtility.EUROPEAN_STYLE_LINE[i] == this._rouletteResult)
				{
					this._rouletteResultConvetedIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// Any manipulation hides the bet cursor and rate label, unless the exit confirmation is
		/// open.
		/// </summary>
		private void OnManipulatorStart(LegacyUIGestureRecognizer sender)
		{
			if (this._bootExitPopup)
			{
				return;
			}
			this._betCursor.SetActive(false);
			this._areaInfo.SetActive(false);
		}

		/// <summary>
		/// Zoom applies only while betting with no alert open, and only when the distance delta is
		/// non-zero.
		/// </summary>
		private void OnManipulatorUpdate(LegacyUIGestureRecognizer sender, LegacyUIManipulatorEvent e)
		{
			if (this._state != RouletteGame.StateId.Bet || this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			if (e.delta.distance != 0f)
			{
				this._camera.SetZoomDistance(e.delta.distance);
			}
		}

		private void OnTouchBegin(LegacyUIGestureRecognizer sender, LegacyUITouchBeginEvent e)
		{
			if (this._state != RouletteGame.StateId.Bet || this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			this.HitRayCastDrag(e.position);
		}

		/// <summary>
		/// A tap places a bet through HitRayCast, unless it ends a drag. In both cases the cursor
		/// and rate label are hidden afterwards.
		/// </summary>
		private void OnPointerClick(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
		{
			if (this._state != RouletteGame.StateId.Bet || this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			if (this._dragging)
			{
				this._dragging = false;
			}
			else
			{
				this.HitRayCast(e.position);
			}
			this._betCursor.SetActive(false);
			this._areaInfo.SetActive(false);
		}

		/// <summary>
		/// Ends the drag flag and hides the hover feedback. Because it clears _dragging, a
		/// following tap is treated as a fresh tap.
		/// </summary>
		private void OnDragEnd(LegacyUIGestureRecognizer sender, LegacyUIDragEndEvent e)
		{
			if (this._state != RouletteGame.StateId.Bet || this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			this._dragging = false;
			this._betCursor.SetActive(false);
			this._areaInfo.SetActive(false);
		}

		/// <summary>
		/// Dragging pans the camera and moves the hover feedback. It also marks the drag so the
		/// closing tap does not bet.
		/// </summary>
		private void OnDrag(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
		{
			if (this._state != RouletteGame.StateId.Bet || this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			this._dragging = true;
			this._camera.SetZoomOffset(e.delta);
			this.HitRayCastDrag(e.position);
		}

		/// <summary>
		/// Casts a ray up to 100 units against layer mask 32768. When the hit point maps to a bet
		/// point, the cursor is shown on that rule and index and the rate label appears at the
		/// point. If either test fails, both are hidden.
		/// </summary>
		private void HitRayCastDrag(Vector2 position)
		{
			Ray ray = CameraManager.Camera.ScreenPointToRay(position);
			RaycastHit raycastHit;
			if (UnityEngine.Physics.Raycast(ray, out raycastHit, 100f, 32768))
			{
				CasinoRouletteBetPointParameter casinoRouletteBetPointParameter;
				if (RouletteUtility.GetBetPointByTapPosition(raycastHit.point, out casinoRouletteBetPointParameter))
				{
					this._betCursor.SetActive(true);
					this._areaInfo.SetActive(true);
					this._areaInfo.SetRate(RouletteUtility.GetRateByBettingRule(casinoRouletteBetPointParameter.rule));
					this._areaInfo.SetPosition(raycastHit.point);
					this._betCursor.SetRuleAndIndex(casinoRouletteBetPointParameter.rule, casinoRouletteBetPointParameter.index);
				}
				else
				{
					this._betCursor.SetActive(false);
					this._areaInfo.SetActive(false);
				}
			}
			else
			{
				this._betCursor.SetActive(false);
				this._areaInfo.SetActive(false);
			}
		}

		/// <summary>
		/// Uses the same ray and bet-point tests as HitRayCastDrag. Only when both succeed is a bet
		/// sent.
		/// </summary>
		private void HitRayCast(Vector2 position)
		{
			Ray ray = CameraManager.Camera.ScreenPointToRay(position);
			RaycastHit raycastHit;
			CasinoRouletteBetPointParameter betPoint;
			if (UnityEngine.Physics.Raycast(ray, out raycastHit, 100f, 32768) && RouletteUtility.GetBetPointByTapPosition(raycastHit.point, out betPoint))
			{
				this.SendBetReq(betPoint);
			}
		}

		/// <summary>
		/// Only one alert exists at a time: a request made while another is open is ignored.
		/// Otherwise it hides the hover feedback, destroys any leftover popup and shows an OK popup
		/// whose texts match the type.
		/// </summary>
		private void ShowAlert(RouletteGame.AlertType type)
		{
			if (this._alertType != RouletteGame.AlertType.None)
			{
				return;
			}
			this._betCursor.SetActive(false);
			this._areaInfo.SetActive(false);
			this._alertType = type;
			if (this._alert != null)
			{
				this._alert.setDestroyImmediately();
				this._alert = null;
			}
			switch (this._alertType)
			{
			case RouletteGame.AlertType.BetAmountOver:
				this.ShowAlertOK(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_POPUP_BET_AMOUNT_OVER_TITLE), this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_POPUP_BET_AMOUNT_OVER_MESSAGE));
				break;
			case RouletteGame.AlertType.NotHaveBetAmount:
				this.ShowAlertOK(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_POPUP_NOT_ENOUGH_MEDAL_TITLE), this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_POPUP_NOT_ENOUGH_MEDAL_MESSAGE));
				break;
			case RouletteGame.AlertType.FailureEnter:
				this.ShowAlertOK(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_POPUP_FAILURE_ENTER_TITLE), this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_POPUP_FAILURE_ENTER_MESSAGE));
				break;
			case RouletteGame.AlertType.HaveMedalLimitOver:
				this.ShowAlertOK(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_POPUP_HAVE_MEDAL_LIMIT_OVER_TITLE), this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_POPUP_HAVE_MEDAL_LIMIT_OVER_MESSAGE));
				break;
			}
		}

		/// <summary>
		/// Builds a popup with cancel and OK buttons. The title and text are set after the popup is
		/// added to the UI manager, and the popup is stored in _alert like ShowAlertOK's.
		/// </summary>
		private void ShowAlertNoYes(string title, string msg)
		{
			this._alert = UIPopupWindow.createNewPopupWindowWithNoYes(string.Empty, string.Empty, this._fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), this._fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			this._alert.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(this._alert);
			this._alert.setTitle(title);
			this._alert.setText(msg);
			this._alert.setDefaultPosition();
		}

		private void ShowAlertOK(string title, string msg)
		{
			this._alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, string.Empty, this._fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			this._alert.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(this._alert);
			this._alert.setTitle(title);
			this._alert.setText(msg);
			this._alert.setDefaultPosition();
		}

		/// <summary>
		/// A result other than -1 means the popup was answered. The popup is then suspended and
		/// _alertType cleared, which unblocks input.
		/// </summary>
		private void UpdateAlert()
		{
			if (this._alertType != RouletteGame.AlertType.None)
			{
				int result = this._alert.getResult();
				if (result != -1)
				{
					this._alert.setSuspendImmediately();
					this._alertType = RouletteGame.AlertType.None;
				}
			}
		}

		/// <summary>
		/// Routes each server event by operation. Enter, RouletteStart, Reward and Retry feed the
		/// state machine through _cachedPacket or state changes. OtherEnter, Bet, BetErasure and
		/// Exit update the seats and chips directly.
		/// </summary>
		public void OnRecvCasinoRouletteEvent(CasinoRouletteEvent packet)
		{
			switch (packet.Operation)
			{
			case CasinoRouletteOperationCode.Enter:
				this.RecvEnterEvent(packet);
				break;
			case CasinoRouletteOperationCode.OtherEnter:
				this.RecvOtherEnterEvent(packet);
				break;
			case CasinoRouletteOperationCode.Bet:
				this.RecvBetEvent(packet);
				break;
			case CasinoRouletteOperationCode.BetErasure:
				this.RecvBetErasureEvent(packet);
				break;
			case CasinoRouletteOperationCode.RouletteStart:
				this.RecvRouletteStartEvent(packet);
				break;
			case CasinoRouletteOperationCode.Reward:
				this.RecvRewardEvent(packet);
				break;
			case CasinoRouletteOperationCode.Retry:
				this.RecvRetryEvent(packet);
				break;
			case CasinoRouletteOperationCode.Exit:
				this.RecvExitEvent(packet);
				break;
			}
		}

		/// <summary>
		/// On success, caches the room info for StateEnterWait and CreateObjects, and switches to
		/// EnterWait.
		/// </summary>
		private void RecvEnterEvent(CasinoRouletteEvent packet)
		{
			if (packet.Result == CasinoRouletteResult.FailureEnter)
			{
				this.ShowAlert(RouletteGame.AlertType.FailureEnter);
				return;
			}
			this._cachedPacket = packet;
			this._roomID = packet.RoomInfo.roomId;
			this.SetState(RouletteGame.StateId.EnterWait);
		}

		/// <summary>
		/// Refreshes the seats from the packet and registers all 4 seat slots with the chip
		/// manager.
		/// </summary>
		private void RecvOtherEnterEvent(CasinoRouletteEvent packet)
		{
			this._playerInfo.EnterPlayer(packet.PlayerData, this._saveData);
			for (int i = 0; i < 4; i++)
			{
				this._betChipManager.AddPlayer(this._playerInfo.GetCharacterIDByIndex(i), this._playerInfo.GetPositionIDByIndex(i));
			}
		}

		/// <summary>
		/// Rejected bets raise the matching alert. An accepted bet with player data plays the bet
		/// sound for this player's own bets and then redraws chips and counts through
		/// UpdateMedalUI.
		/// </summary>
		private void RecvBetEvent(CasinoRouletteEvent packet)
		{
			switch (packet.Result)
			{
			case CasinoRouletteResult.NotHaveBetAmount:
				this.ShowAlert(RouletteGame.AlertType.NotHaveBetAmount);
				return;
			case CasinoRouletteResult.BetAmountOver:
				this.ShowAlert(RouletteGame.AlertType.BetAmountOver);
				return;
			default:
				if (packet.PlayerData == null)
				{
					packet.PlayerData = null;
					return;
				}
				for (int i = 0; i < packet.PlayerData.Length; i++)
				{
					if (packet.PlayerData[i].characterId == this._saveData.GetPlayer().id)
					{
						SoundManager.PlaySE(3801);
					}
				}
				this.UpdateMedalUI(packet);
				return;
			}
		}

		/// <summary>
		/// Only on success: clears each listed player's chips, plays sound 3802 for this player,
		/// and refreshes the counts.
		/// </summary>
		private void RecvBetErasureEvent(CasinoRouletteEvent packet)
		{
			if (packet.Result != CasinoRouletteResult.Success)
			{
				return;
			}
			int num = packet.PlayerData.Length;
			for (int i = 0; i < num; i++)
			{
				this._betChipManager.ClearBetInfo(packet.PlayerData[i].characterId);
				if (packet.PlayerData[i].characterId == this._saveData.GetPlayer().id)
				{
					SoundManager.PlaySE(3802);
				}
			}
			this.UpdateMedalUI(packet);
		}

		/// <summary>
		/// A failure is only cached, so StateStart can resend. On success, it converts the winning
		/// number to a wheel position, winds the ball angle back, and starts the animation under a
		/// 1 s fade-in that lets updates run.
		/// </summary>
		private void RecvRouletteStartEvent(CasinoRouletteEvent packet)
		{
			if (packet.Result == CasinoRouletteResult.Failure)
			{
				this._cachedPacket = packet;
				return;
			}
			this._cachedPacket = packet;
			this._rouletteResult = this._cachedPacket.RoomInfo.rouletteResultNumber;
			this.ConvRouletteResultToBallPositionIndex();
			float num = 9.72973f * _rouletteResultConvetedIndex;
			// Shifts the start back by 1.2 to 1.4 times the pocket angle. For index 10 the pocket
			// is at 97.3 degrees, so the shift is between 116.8 and 136.2. Index 0 gives no shift.
			this._angleFromRoulette -= UnityEngine.Random.Range(num * 1.2f, num * 1.4f);
			this.StartFadeIn(true, 1f);
			this.SetState(RouletteGame.StateId.RouletteUpdate);
			this._camera.SetRouletteStart(this._casinoRouletteModel.transform.localPosition);
			this._rouletteSpinningSoundId = SoundManager.PlaySE(3827);
			this.SetRouletteState(RouletteGame.RouletteState.DecelerationAndApploachPocket);
		}

		/// <summary>
		/// Only caches the packet; WaitReward and MoveBetChipToPlayerInfo consume it.
		/// </summary>
		private void RecvRewardEvent(CasinoRouletteEvent packet)
		{
			this._cachedPacket = packet;
		}

		/// <summary>
		/// Only on success: hides the connecting icon and wait logo, caches the new room info,
		/// rebuilds the timer, seats and chips, and opens betting.
		/// </summary>
		private void RecvRetryEvent(CasinoRouletteEvent packet)
		{
			if (packet.Result != CasinoRouletteResult.Success)
			{
				return;
			}
			if (this._fieldContext.connectingIcon.IsActive())
			{
				this._fieldContext.connectingIcon.Hide();
			}
			if (this._waitPlayStartLogo != null && this._waitPlayStartLogo.IsActive())
			{
				this._waitPlayStartLogo.SetActive(false);
			}
			this._cachedPacket = packet;
			this._roomID = packet.RoomInfo.roomId;
			this.CreateObjects();
			this.SetState(RouletteGame.StateId.Bet);
		}

		/// <summary>
		/// Removes each listed player from the seats and chips in order until this player's id
		/// appears. If it appears, the game starts closing through Release.
		/// </summary>
		private void RecvExitEvent(CasinoRouletteEvent packet)
		{
			int num = packet.PlayerData.Length;
			bool flag = false;
			for (int i = 0; i < num; i++)
			{
				if (packet.PlayerData[i].characterId == this._saveData.GetPlayer().id)
				{
					flag = true;
					break;
				}
				this._playerInfo.ExitPlayer(packet.PlayerData[i].characterId);
				this._betChipManager.ExitPlayer(packet.PlayerData[i].characterId);
			}
			if (flag)
			{
				this.SetState(RouletteGame.StateId.Release);
			}
		}

		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
		}

		private void SendEnterReq()
		{
			this._fieldContext.sendBuffer.SendCasinoRouletteEnterReq();
		}

		/// <summary>
		/// The raycast bet point gets the stake currently selected in the bet menu before it is
		/// sent.
		/// </summary>
		private void SendBetReq(CasinoRouletteBetPointParameter betPoint)
		{
			betPoint.betMedal = this._betMenu.GetSelectedBetTypeValue();
			this._fieldContext.sendBuffer.SendCasinoRouletteBetReq(betPoint, this._roomID);
		}

		private void SendBetErasureReq()
		{
			this._fieldContext.sendBuffer.SendCasinoRouletteBetErasureReq(this._roomID);
		}

		private void SendRouletteStart()
		{
			this._fieldContext.sendBuffer.SendCasinoRouletteRouletteStartReq(this._roomID);
		}

		private void SendRewardReq()
		{
			this._fieldContext.sendBuffer.SendCasinoRouletteRewardReq(this._roomID);
		}

		/// <summary>
		/// The connecting icon and wait logo are shown only if the icon is not already up. The
		/// message is the can't-join text in WaitPlayStart and the waiting-for-others text in any
		/// other state. The request is sent in every case.
		/// </summary>
		private void SendRetryReq()
		{
			if (!this._fieldContext.connectingIcon.IsActive())
			{
				this._fieldContext.connectingIcon.Show();
				this._waitPlayStartLogo.SetActive(true);
				if (this._state == RouletteGame.StateId.WaitPlayStart)
				{
					this._waitPlayStartLogo.SetText(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_WARNING_CANT_JOIN_GAME));
				}
				else
				{
					this._waitPlayStartLogo.SetText(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_WAIT_OTHER_PLAYER));
				}
			}
			this._fieldContext.sendBuffer.SendCasinoRouletteRetryReq(this._roomID);
		}

		private void SendExitReq()
		{
			this._fieldContext.sendBuffer.SendCasinoRouletteExitReq(this._roomID);
		}

		/// <summary>
		/// Sets up a round from _cachedPacket. It resets the bet timer to the room's end time,
		/// refreshes the seats, re-registers all 4 seats after clearing chips, and restores chips
		/// only for an Enter packet. The medal header is built once and coloured, along with the
		/// bet menu, by this player's seat index. The winning number is reset to -1.
		/// </summary>
		private void CreateObjects()
		{
			if (this._cachedPacket != null)
			{
				if (this._betTimer == null)
				{
					this._betTimer = new LegacyUIRouletteBetTimer(this._uiCanvas, this._uiCreator, this._fieldContext, this._uiResource);
					this._betTimer.SetEndTime(this._cachedPacket.RoomInfo.endTime.ticksOfUniversalTime, this._fieldContext.serverDateTime, this._cachedPacket.RoomInfo.rouletteBetTimeSeconds);
				}
				else
				{
					this._betTimer.SetVisiable(true);
					this._betTimer.SetEndTime(this._cachedPacket.RoomInfo.endTime.ticksOfUniversalTime, this._fieldContext.serverDateTime, this._cachedPacket.RoomInfo.rouletteBetTimeSeconds);
				}
				if (this._cachedPacket.PlayerData != null)
				{
					this._playerInfo.EnterPlayer(this._cachedPacket.PlayerData, this._saveData);
				}
				this._betChipManager.ClearBetInfo();
				for (int i = 0; i < 4; i++)
				{
					this._betChipManager.AddPlayer(this._playerInfo.GetCharacterIDByIndex(i), this._playerInfo.GetPositionIDByIndex(i));
				}
				if (this._cachedPacket.Operation == CasinoRouletteOperationCode.Enter)
				{
					int num = this._cachedPacket.PlayerData.Length;
					for (int j = 0; j < num; j++)
					{
						this._betChipManager.AddBetChip(this._cachedPacket.PlayerData[j]);
					}
				}
			}
			if (this._medalHeader == null)
			{
				this._medalHeader = new LegacyUICasinoMedalHeader(this._uiCreator, this._userData, this._uiResource);
				this._medalHeader.RefleshCasinoMedalNum();
				int indexByCharacterID = this._playerInfo.GetIndexByCharacterID(this._saveData.GetPlayer().id);
				this._medalHeader.SetColorByIndex(indexByCharacterID);
				this._betMenu.SetColorByIndex(indexByCharacterID);
			}
			else
			{
				this._medalHeader.RefleshCasinoMedalNum();
			}
			this._rouletteResult = -1;
		}

		/// <summary>
		/// Re-places each existing part after a screen layout change. The exit button uses the same
		/// corner offsets as CreateExitButton.
		/// </summary>
		public void LocateObjects()
		{
			if (this._medalHeader != null)
			{
				this._medalHeader.LocateObjects();
			}
			if (this._exitButton != null)
			{
				float rightX = this._uiCanvas.getCoords().getRightX();
				float topY = this._uiCanvas.getCoords().getTopY();
				this._exitButton.SetPosition(-rightX - 50f, -topY - 156f);
			}
			if (this._playerInfo != null)
			{
				this._playerInfo.LocateObject();
			}
			if (this._collider != null)
			{
				this._collider.Resize();
			}
			if (this._camera != null)
			{
				this._camera.CalledChangedScreenRotation();
			}
			if (this._betMenu != null)
			{
				this._betMenu.LocateObjects();
			}
			if (this._cancelButton != null)
			{
				this._cancelButton.LocateObject();
			}
		}

		/// <summary>
		/// Like the other Create helpers, builds the part only if it does not exist yet, so calling
		/// it again keeps the current instance.
		/// </summary>
		private void CreateBetMenu()
		{
			if (this._betMenu == null)
			{
				this._betMenu = new LegacyUICasinoBetMenu(UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), this._uiCreator, this._uiResource, this._userData);
				this._betMenu.SetVisiable(false);
			}
		}

		private void CreateGetMedalManager()
		{
			if (this._getMedalManager == null)
			{
				this._getMedalManager = new LegacyUICasinoGetMedal(UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME), this._uiCreator);
			}
		}

		private void CreateExitButton()
		{
			if (this._exitButton == null)
			{
				// The exit button is placed from the canvas's top-right coordinates and stays
				// hidden until StateEnterWait shows it.
				UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
				UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME);
				this._exitButton = new LegacyUIRawImageButton(this._uiCreator);
				this._exitButton.SetParent(canvas.canvasTransform);
				this._exitButton.SetAnchor(RectTransformAnchor.TopRight);
				this._exitButton.baseImage.SetImage(resource);
				this._exitButton.baseImage.SetUVPixel(696, 144, 56, 56);
				this._exitButton.baseImage.SetNinePatchBorder(24f, 0f, 24f, 0f);
				this._exitButton.SetSize(100f, 64f);
				this._exitButton.SetColliderSize(100f, 64f);
				this._exitButton.SetText(this._fieldContext.messageResource.casinoMessage.GetMessage(CasinoMsgNo.CASINO_GAME_EXIT));
				this._exitButton.SetFontSize(22);
				this._exitButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				float rightX = canvas.getCoords().getRightX();
				float topY = canvas.getCoords().getTopY();
				this._exitButton.SetPosition(-rightX - 50f, -topY - 156f);
				this._exitButton.SetActive(false);
			}
		}

		private void CreateExitPopup()
		{
			if (this._exitPopup == null)
			{
				this._exitPopup = UIPopupWindow.createNewPopupWindowWithNoYes(this._fieldContext.messageResource.casinoMessage.GetMessage(2), this._fieldContext.messageResource.casinoMessage.GetMessage(225), this._fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), this._fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
				this._exitPopup.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(this._exitPopup);
			}
			else
			{
				// A later opening resumes the suspended popup instead of creating a new one.
				this._exitPopup.resume();
			}
		}

		private void CreateRouletteResultInfo()
		{
			if (this._resultInfo == null)
			{
				this._resultInfo = new LegacyUIRouletteResultInfo(UICanvasManager.getInstance().getCanvas(14), this._uiCreator, this._fieldContext.messageResource, this._uiResource);
				this._resultInfo.SetVisiable(false);
			}
		}

		private void CreateCancelButton()
		{
			if (this._cancelButton == null)
			{
				this._cancelButton = new LegacyUIRouletteBetCancelButton(this._uiCanvas, this._uiCreator, this._fieldContext.messageResource);
				this._cancelButton.SetVisiable(false);
			}
		}

		private void CreateTouchStartLogo()
		{
		}

		/// <summary>
		/// Win and lose share this one image. CreateResultWinLogo and CreateResultLoseLogo only
		/// change its source rectangle and reset it.
		/// </summary>
		private void CreateResultLogo()
		{
			if (this._resultLogo == null)
			{
				this._resultLogo = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, this._uiCreator);
				this._resultLogo.SetParent(this._uiCanvasMiddle.canvasTransform);
				this._resultLogo.SetAnchor(RectTransformAnchor.Center);
				this._resultLogo.SetImage(this._uiResource.GetResource(CasinoUIResourceCache.Type.Localize));
				this._resultLogo.SetActive(false);
			}
		}

		/// <summary>
		/// Starts at scale 0 with full alpha, so ShowHitArea or CreateRewardBetChip grows it and
		/// later steps fade it.
		/// </summary>
		private void CreateResultWinLogo()
		{
			this.CreateResultLogo();
			this._resultLogo.SetUVPixel(0, 64, 1024, 122);
			this._resultLogo.SetSize(1024f, 122f);
			this._resultLogo.SetScale(0f);
			this._resultLogo.SetAlphaColor(1f);
			this._resultLogo.SetActive(true);
		}

		private void CreateResultLoseLogo()
		{
			this.CreateResultLogo();
			this._resultLogo.SetUVPixel(0, 176, 1024, 122);
			this._resultLogo.SetSize(1024f, 122f);
			this._resultLogo.SetScale(0f);
			this._resultLogo.SetAlphaColor(1f);
			this._resultLogo.SetActive(true);
		}

		/// <summary>
		/// Placed at the canvas height before showing. StateWaitSpinStartEffectEnd then sets its
		/// position every frame.
		/// </summary>
		private void CreateAndEffectStartSpinStartLogo()
		{
			if (this._spinStartLogo == null)
			{
				this._spinStartLogo = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, this._uiCreator);
				this._spinStartLogo.SetParent(this._uiCanvasMiddle.canvasTransform);
				this._spinStartLogo.SetAnchor(RectTransformAnchor.Center);
				this._spinStartLogo.SetImage(this._uiResource.GetResource(CasinoUIResourceCache.Type.Localize));
				this._spinStartLogo.SetUVPixel(0, 576, 1024, 122);
				this._spinStartLogo.SetSize(1024f, 122f);
			}
			this._spinStartLogo.SetPosition(0f, this._uiCanvasMiddle.getHeight());
			this._spinStartLogo.SetActive(true);
		}

		/// <summary>
		/// Returns the existing instance when there is one, so later spins reuse the same ball
		/// model. The roulette and table helpers below work the same way.
		/// </summary>
		private GameObject InstantiateCasinoBall()
		{
			if (this._casinoBallModel == null)
			{
				return (GameObject)UnityEngine.Object.Instantiate(this._casinoBall.GetResource());
			}
			return this._casinoBallModel;
		}

		private GameObject InstantiateCasinoRoulette1()
		{
			if (this._casinoRouletteModel == null)
			{
				return (GameObject)UnityEngine.Object.Instantiate(this._casinoRoulette.GetResource());
			}
			return this._casinoRouletteModel;
		}

		private GameObject InstantiateCasinoRouletteTable()
		{
			if (this._casinoRouletteTableModel == null)
			{
				return (GameObject)UnityEngine.Object.Instantiate(this._casinoRouletteTable.GetResource());
			}
			return this._casinoRouletteTableModel;
		}
	}
}
