/*
 * Runs a scripted movement tutorial as a per-frame state machine: Start stores the injected
 * services and enters Load, and each Update call runs one handler for the current state, moving
 * Load → Init → MoveInput → CameraReset → Release → Null. Load swaps the leader character's
 * priority input process for a MovementTutorialInput, places the player, spawns a partner and
 * starts loading the message file and guide effect. MoveInput and CameraReset are split into
 * numbered steps held in _step, which wait on that input process's flags, on player position
 * checks, on the partner's arrival and on fades. Release restores the previous input process and
 * input flags, and IsFinished reports true once the state is back at Null.
 */
using UnityEngine;

namespace Briletro {
public class MovementTutorialMain : IScene
{
	private enum StateId
	{
		Null,
		Load,
		Init,
		Release,
		MoveInput,
		CameraReset
	}

	/// <summary>
	/// Null is the enum default, so IsFinished already returns true on a fresh instance before
	/// Start is called.
	/// </summary>
	private StateId _state;
	/// <summary>
	/// Sub-step inside MoveInput and CameraReset; SetState resets it to 0 on entering either state,
	/// and Resume may reset it to restart a phase.
	/// </summary>
	private int _step;
	private Message _message = new Message();
	private IResource _guideResource;
	private IEffect _guideEffect;
	private CharacterInput _characterInput;
	private MovementTutorialInput _inputProcess;
	/// <summary>
	/// The player's priority process from before Load, kept so Release can put it back.
	/// </summary>
	private MoveDecisionBase _prevInputProcess;
	/// <summary>
	/// Seconds left in CameraReset step 4, counted down by Time.deltaTime.
	/// </summary>
	private float _waitTime;
	private Character _player;
	private Character _partner;
	private IResource _messageResource;
	private ServerMessenger _serverMessenger;
	private UIPopupMessageManager _uiPopupMessageManager;
	private LegacyUICanvasAutorotation _canvasOrientation;
	private CharacterManager _characterManager;
	private UIFade _fade;
	private FieldMain _field;
	private MasterDatas _masterDatas;
	private SaveData _saveData;

	public MovementTutorialMain()
	{
	}

	public void Start(CharacterInput characterInput, LegacyUICanvasAutorotation canvasOrientation,
		ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, CharacterManager characterManager, UIFade fade, FieldMain field,
		MasterDatas masterDatas, SaveData saveData)
	{
		_characterInput = characterInput;
		_canvasOrientation = canvasOrientation;
		_serverMessenger = serverMessenger;
		_uiPopupMessageManager = uiPopupMessageManager;
		_characterManager = characterManager;
		_fade = fade;
		_field = field;
		_masterDatas = masterDatas;
		_saveData = saveData;

		// Load runs immediately inside SetState, so every reference passed in above must already
		// be valid here.
		SetState(StateId.Load);
	}

	public void Destroy()
	{
		Release();
	}

	/// <summary>
	/// Only one state handler runs per call, so Load and Init each take at least one frame before
	/// the movement steps begin.
	/// </summary>
	public void Update()
	{
		switch(_state) {

		case StateId.Load:
			StateLoad();
			break;

		case StateId.Init:
			StateInit();
			break;

		case StateId.Release:
			StateRelease();
			break;

		case StateId.MoveInput:
			StateMoveInput();
			break;

		case StateId.CameraReset:
			StateCameraReset();
			break;

		}
	}

	public bool IsFinished()
	{
		return (_state == StateId.Null);
	}

	/// <summary>
	/// The guide is enabled in MoveInput step 1 and disabled when step 2 ends, so it is only
	/// showing, and only hidden here, while _step is 2.
	/// </summary>
	public void Suspend()
	{
		switch(_state) {

		case StateId.MoveInput:
			if(_step == 2) {
				_guideEffect.SetEnabled(false);
			}
			_partner.SetIdle();
			break;

		}
	}

	/// <summary>
	/// Any step up to 4 restarts its phase from 0: in MoveInput that re-enables and replays the
	/// guide and clears the input flags, and in CameraReset it re-sends the partner. MoveInput
	/// steps 5 and 6 are kept so a running fade can finish. Characters are hidden on every resume
	/// whatever the state.
	/// </summary>
	public void Resume()
	{
		switch(_state) {

		case StateId.MoveInput:
			if(_step <= 4) {
				_step = 0;
			}
			break;

		case StateId.CameraReset:
			if(_step <= 4) {
				_step = 0;
			}
			break;

		}

		_field.SetCharactersVisible(false);
	}

	/// <summary>
	/// Entry actions only; Init and Release have none here, so their work happens in StateInit and
	/// StateRelease on the next Update.
	/// </summary>
	private void SetState(StateId state)
	{
		_state = state;
		switch(_state) {

		case StateId.Load:
			Load();
			break;

		case StateId.MoveInput:
			_step = 0;
			break;

		case StateId.CameraReset:
			_step = 0;
			break;

		}
	}

	private void Load()
	{
		// キー操作を無効にする
		_characterInput.flags = CharacterInputFlag.TouchDisabled | CharacterInputFlag.TouchCameraOnly;

		// プレイヤーを有効にする
		_player = _field.GetLeaderCharacter();
		// Saved before the replacement below so Release can restore it.
		_prevInputProcess = _player.GetPriorityProcess();
		_inputProcess = new MovementTutorialInput(_player, _characterInput, _field, _saveData);
		_player.SetPriorityProcess(_inputProcess);
		// The player is moved and the camera set up while the screen is forced out by the fade at
		// the end of Load.
		InitPlayer();

		// 地上のパートナーを作成する
		_partner = _characterManager.AddUnknownCharacter(Vector3.zero, 0f, 0,
			new CharacterCoordinateAvatarData(150, _masterDatas));

		// The display name comes from the field's display-name message table, using the same
		// number as the avatar data created above.
		_partner.CreateDisplayName(_field.fieldContext.messageResource.displayNameMessage.GetMessage(150));
		_partner.SetField();
		_partner.SetGroundCollisionEnabled(true);
		// The partner is created at the origin and only then moved to its start point here.
		InitPartner();

		// リソースを読み込む
		_guideResource = ResourceManager.Load("effects/system_guide_1");
		_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", "movement_tutorial1.msg"));
		// Keeps the screen dark until Init fades in once everything has loaded.
		_fade.ForceFadeOut();
	}

	/// <summary>
	/// Runs once, after StateLoad has seen both resources and the partner model ready, so
	/// GetResource can be used directly.
	/// </summary>
	private void Init()
	{
		// 初期化する
		_guideEffect = EffectManager.CreateEffect(_guideResource.GetResource());
		_guideEffect.SetLayer(ViewLayer.Default);
		_guideEffect.SetOrderInLayer(UICanvasManager.getInstance().getCanvas(UICanvasCategory.MessageWindow).getOrderInLayer());
		// The effect is turned 180 degrees about Y, and stays disabled until MoveInput step 1
		// shows it.
		_guideEffect.selfTransform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		_guideEffect.SetEnabled(false);
		// Keeps the effect object alive across scene loads; it is freed only by DestroyEffect in
		// Release.
		Object.DontDestroyOnLoad(_guideEffect.gameObject);

		_message.Load(_messageResource.GetResource());
		// Subscribing and then calling once positions the guide for the current orientation as
		// well as for later changes; Release unsubscribes.
		_canvasOrientation.didChangeNotification += Resize;
		Resize(_canvasOrientation);
		_fade.FadeIn();

		_partner.modelObject.SetLayer(ViewLayer.Hero); // 法則外のオブジェクトは特別にキャラのレイヤーにしておく
	}

	/// <summary>
	/// Reached from StateRelease and from Destroy. The player's input process is restored only when
	/// Load set _player, and input flags are set back to None.
	/// </summary>
	private void Release()
	{
		_canvasOrientation.didChangeNotification -= Resize;

		// リソースを解放する
		ResourceManager.UnloadImmidiate(_messageResource);
		_messageResource = null;

		EffectManager.DestroyEffect(_guideEffect);
		_guideEffect = null;
		ResourceManager.UnloadImmidiate(_guideResource);
		_guideResource = null;

		// 地上のパートナーを削除する
		_characterManager.RemoveCharacter(_partner);

		// プレイヤーを無効にする
		if(_player != null) {
			_player.SetPriorityProcess(_prevInputProcess);
		}

		// キー操作を有効状態へ戻す
		_characterInput.flags = CharacterInputFlag.None;
	}

	/// <summary>
	/// Places the guide at 20% of screen width and 30% of height in screen pixels, then converts to
	/// world space with the canvas camera; for example, on 1920x1080 the screen point is (384,
	/// 324). The sender argument is not used.
	/// </summary>
	private void Resize(LegacyUICanvasAutorotation sender)
	{
		Vector3 pos;
		pos.x = Screen.width * 0.2f;
		pos.y = Screen.height * 0.3f;
		pos.z = GameMain.Instance.CanvasCamera.orthographicSize; // NOTE 距離
		pos = GameMain.Instance.CanvasCamera.ScreenToWorldPoint(pos);
		_guideEffect.selfTransform.localPosition = pos;
	}

	/// <summary>
	/// Shared by Load and MoveInput step 5, which uses it to put the player back at the fixed start
	/// point and face after leaving the allowed area.
	/// </summary>
	private void InitPlayer()
	{
		_player.Position = new Vector3(37.47f, 2.02f, 71.91f);
		_player.Rotation = Quaternion.Euler(0f, 300f, 0f);

		CameraManager.CameraField.Init();
		CameraManager.CameraField.SetCharacter(_player);
		CameraManager.SetFieldCamera(false); // NOTE init後にセットしないとおかしくなる
		_characterInput.cameraTouchEulerAngle = CameraManager.CameraField.GetNormalEulerAngle(); // カメラ回転用の入力補完を初期化する
	}

	private void InitPartner()
	{
		// Shared by Load and MoveInput step 5, so the partner is reset together with the player.
		_partner.Position = new Vector3(34.55f, 1.92f, 74.07f); // locator"character (22)"
		_partner.Rotation = Quaternion.Euler(0f, 120f, 0f);
	}

	/// <summary>
	/// Called every frame in MoveInput steps 4 to 6, so once the partner reaches its target it
	/// keeps being turned to 180 degrees and set idle.
	/// </summary>
	private void UpdatePartnerForMoveInput()
	{
		// パートナーを順番に待機させる
		if(_partner.IsArrivedNextPosition()) {
			_partner.SetNextRotation(Quaternion.Euler(0f, 180f, 0f));
			_partner.SetIdle();
		}
	}

	/// <summary>
	/// Each check returns for this frame, so the state only advances on a frame where all three are
	/// ready.
	/// </summary>
	private void StateLoad()
	{
		if(!_messageResource.IsReady()) {
			return;
		}
		if(!_guideResource.IsReady()) {
			return;
		}
		if(!_partner.IsModelAndMotionReady()) {
			return;
		}
		SetState(StateId.Init);
	}

	private void StateInit()
	{
		Init();
		SetState(StateId.MoveInput);
	}

	private void StateRelease()
	{
		Release();
		SetState(StateId.Null);
	}

	/// <summary>
	/// Step 0 only spends one frame; step 1 lifts the input lock and shows the guide; step 2 waits
	/// for move input; step 3 sends the partner off with message 1; step 4 watches the player's
	/// position; steps 5 and 6 fade out, reset both characters, fade in and return to step 3.
	/// </summary>
	private void StateMoveInput()
	{
		switch(_step) {

		case 0:
			_step++;
			break;

		case 1:
			_characterInput.flags = CharacterInputFlag.None; // キー操作無効を解除する
			_guideEffect.SetEnabled(true);
			_guideEffect.Play();
			_step++;
			break;

		case 2:
			// 移動方向を操作したか？
			if(!_inputProcess.validMoveInput) {
				break;
			}

			_guideEffect.SetEnabled(false);
			_step++;
			break;

		case 3:
		{
			Vector3 moveToPosition = new Vector3(0f, 2.02f, 92f);
			Vector3 lookAt = moveToPosition - _partner.Position;
			// Zeroing the height keeps the partner's facing level, turning only about the vertical
			// axis.
			lookAt.y = 0f;
			Quaternion lookRot = Quaternion.LookRotation(lookAt);
			_partner.InputNextStatus(moveToPosition, lookRot);
			_partner.SetNextMotion(CharacterMotionStateType.Run);
			_uiPopupMessageManager.setReservedDefault(_partner, _message.GetMessage(1));
			_step++;
			break;
		}
		case 4:
		{
			Vector3 playerPosition = _player.Position;
			Vector3 pathMinPos = new Vector3(6f, 0f, 80.4f); // 外へ行くために通過すべき地点
			// Both boxes are given as a corner plus a size and tested against the player's current
			// position.
			Vector3 pathSize = new Vector3(40f, 15f, 25f);

			Vector3 guideIn = new Vector3(0f, 0f, 92f); // 取説ボタンを見せる位置
			Vector3 guideInSize = new Vector3(10f, 5f, 5f);

			UpdatePartnerForMoveInput();

			// The leave check runs first, so leaving the path box takes priority over reaching the
			// guide box on the same frame.
			if(!CollisionHelper.IntersectAABBPoint(ref pathMinPos, ref pathSize, ref playerPosition)) {
				// スペース外へ移動したか？
				_characterInput.flags = CharacterInputFlag.TouchDisabled | CharacterInputFlag.TouchCameraOnly;
				_uiPopupMessageManager.setReservedDefault(_partner, _message.GetMessage(2));
				_fade.FadeOut();
				_field.uiFieldControlEnabled = false;
				// Field UI stays off until step 6 has finished fading back in.
				_step++;
			} else if(CollisionHelper.IntersectAABBPoint(ref guideIn, ref guideInSize, ref playerPosition)) {
				// ガイド位置へ移動したか？
				_characterInput.flags = CharacterInputFlag.TouchDisabled | CharacterInputFlag.TouchCameraOnly;
				// Entering CameraReset resets _step to 0, so its first step runs on the next
				// Update.
				SetState(StateId.CameraReset);
			}
			break;
		}
		case 5:
			// Waits for the fade-out from step 4 before moving the characters, so the reset is not
			// seen.
			UpdatePartnerForMoveInput();

			if(_fade.IsPlaying()) {
				break;
			}
			InitPlayer();
			InitPartner();
			_fade.FadeIn();
			_step++;
			break;

		case 6:
			UpdatePartnerForMoveInput();

			if(_fade.IsPlaying()) {
				break;
			}
			_characterInput.flags = CharacterInputFlag.None;
			_field.uiFieldControlEnabled = true;
			// Going back to step 3 sends the partner to its target again and shows message 1
			// again.
			_step = 3;
			break;

		}
	}

	/// <summary>
	/// Step 0 sends the partner running; step 1 keeps the player facing the partner until it
	/// arrives, then locks movement and shows messages 3 and 4; step 2 waits for the camera reset
	/// input and runs the player toward the partner; step 3 stops within 2 units; step 4 waits one
	/// second; step 5 releases.
	/// </summary>
	private void StateCameraReset()
	{
		switch(_step) {

		case 0:
		{
			Vector3 moveToPosition = new Vector3(0f, 2.02f, 101.3f);
			Vector3 lookAt = moveToPosition - _partner.Position;
			lookAt.y = 0f;
			Quaternion lookRot = Quaternion.LookRotation(lookAt);
			_partner.InputNextStatus(moveToPosition, lookRot);
			_partner.SetNextMotion(CharacterMotionStateType.Run);
			_step++;
			break;
		}
		case 1:
		{
			Vector3 lookAt = _partner.Position - _player.Position;
			lookAt.y = 0f;
			Quaternion lookRot = Quaternion.LookRotation(lookAt);
			// Set every frame while waiting, so the player keeps turning as the partner moves.
			_player.Rotation = lookRot;

			if(!_partner.IsArrivedNextPosition()) {
				break;
			}
			_partner.SetNextRotation(Quaternion.Euler(0f, 180f, 0f));
			_partner.SetIdle();
			_characterInput.flags = CharacterInputFlag.MoveDisabled;

			_uiPopupMessageManager.setReservedDefault(_partner, _message.GetMessage(3));
			_serverMessenger.setServerMessageForClientTutorial(_message.GetMessage(4));
			_step++;
			break;
		}
		case 2:
			// カメラ操作が完了するまで待つ
			if(!_inputProcess.validCameraReset) {
				break;
			}
			_characterInput.flags = CharacterInputFlag.TouchDisabled | CharacterInputFlag.TouchCameraOnly;
			_serverMessenger.setServerMessageForClientTutorial(string.Empty);
			{
				Vector3 moveToPosition = _partner.Position;
				Vector3 lookAt = moveToPosition - _player.Position;
				lookAt.y = 0f;
				Quaternion lookRot = Quaternion.LookRotation(lookAt);
				// The target is the partner's position at this moment; the player is stopped by
				// the distance check in step 3 rather than by arrival.
				_player.InputNextStatus(moveToPosition, lookRot);
				_player.SetNextMotion(CharacterMotionStateType.Run);
				// Sets the input process's stop flag before the player is moved by the scripted
				// run.
				_inputProcess.stop = true;
				_step++;
			}
			break;

		case 3:
		{
			// プレイヤーが近づいたら止まる
			Vector3 delta = _partner.Position - _player.Position;
			// Comparing squared length avoids a square root: at 1.9 units apart the value is 3.61,
			// below 4, so the player stops.
			if(delta.sqrMagnitude < 2.0f * 2.0f) {
				_player.SetIdle();
				_waitTime = 1.0f;
				_step++;
			}
			break;
		}
		case 4:
			_waitTime -= Time.deltaTime;
			// With a starting value of 1.0, this takes about 60 frames at 60 fps.
			if(_waitTime <= 0f) {
				_step++;
			}
			break;

		case 5:
			// Release happens on the next Update through StateRelease, which then sets Null.
			SetState(StateId.Release);
			break;

		}
	}

}

}
