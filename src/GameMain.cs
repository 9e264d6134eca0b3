/*
 * Starts up and runs the whole game from one persistent MonoBehaviour. Awake builds the persistent
 * cameras, event system and UI canvas, sets up global data, managers and online services, then
 * enters the Boot state; OnDestroy tears these down again. Each frame, Update ticks the managers,
 * the registered update objects and the current scene in a fixed order, then the post-update
 * objects, and LateUpdate runs the late-update objects. SetState creates and starts the scene
 * object for a state. UpdateScene advances that object and, once it reports finished, drops it and
 * picks the next state from its results. Rotation and safe-area changes reach the UI camera and
 * layout through Resize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// ゲームのメインクラス
	/// </summary>
	public class GameMain : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake before anything else is set up, so code running after Awake can reach
		/// the game through this; OnHackDetected reads its CanvasCamera.
		/// </summary>
		public static GameMain Instance;

		#region カメラ/canvasオブジェクト
		/// <summary>
		/// メインカメラ
		/// </summary>
		[System.NonSerialized]
		public Camera MainCamera;

		/// <summary>
		/// サブカメラ
		/// </summary>
		[System.NonSerialized]
		public Camera SubCamera;

		/// <summary>
		/// おちゃ係長用
		/// </summary>
		[System.NonSerialized]
		public Camera StereoCamera;

		/// <summary>
		/// UIのカメラ
		/// </summary>
		[System.NonSerialized]
		public Camera CanvasCamera;

		/// <summary>
		/// メインとなるCanvasコンポーネント
		/// </summary>
		[System.NonSerialized]
		public Canvas MainCanvas;

		/// <summary>
		/// VR用UIのオブジェクト
		/// </summary>
		[System.NonSerialized]
		public GameObject VRUIObject;
		#endregion

		#region シーン
		/// <summary>
		/// 状態
		/// </summary>
		private StateId state;

		/// <summary>
		/// ブートシーン
		/// </summary>
		private BootMain boot;

		/// <summary>
		/// ロゴシーン
		/// </summary>
		private LogoMain logo;

		/// <summary>
		/// タイトルシーン
		/// </summary>
		private TitleMain title;

		/// <summary>
		/// キャラクター作成シーン
		/// </summary>
		private CharacterCreateMain characterCreate;

		/// <summary>
		/// フィールドシーン
		/// </summary>
		private FieldMain field;

		/// <summary>
		/// This and the next two scene objects follow the same rule as the ones above: SetState
		/// creates each one on entering its state, and UpdateScene sets it back to null once it
		/// finishes.
		/// </summary>
		private SettingManagerInLoadingMain settingManagerInLoading;
		private CharacterCreateCheckMain characterCreateCheck;
		private CreateCharacterMain createCharacter;
		#endregion

		#region アップデート
		/// <summary>
		/// 有効になっている更新時処理可能なオブジェクトのリスト
		/// </summary>
		private List<IBehaviourUpdateable> enabledBehaviourUpdateable;

		/// <summary>
		/// 有効になっている更新後処理可能なオブジェクトのリスト
		/// </summary>
		private List<IPostUpdateable> enabledPostUpdateable;

		/// <summary>
		/// 有効になっている更新最終処理可能なオブジェクトのリスト
		/// </summary>
		private List<IBehaviourLateUpdateable> enabledBehaviourLateUpdateable;
		#endregion

		#region タッチエフェクト
		/// <summary>
		/// タッチエフェクト
		/// </summary>
		private IEffect touchEffect;
		#endregion

		/// <summary>
		/// 画面回転
		/// </summary>
		private LegacyUICanvasAutorotation mainCanvasOrientation;

		#region 外部システム
		/// <summary>
		/// ユーザーデータ
		/// </summary>
		private UserData userData;

		/// <summary>
		/// UI作成
		/// </summary>
		private LegacyUICreator uiCreator;

		/// <summary>
		/// 通信
		/// </summary>
		private NetworkClient networkClient;

		/// <summary>
		/// サーバー時間取得して、アドレスリストを上書き取得できているか
		/// 購入時にアカウントをBAN対象にできるかのチェックにも使っている
		/// アプリ起動してから一回だけ取得、タイトルや呼び出し側で再度取得できます
		/// </summary>
		private ServerTime serverTime;

		/// <summary>
		/// 認証
		/// </summary>
		private Authenticate authenticate;

		/// <summary>
		/// 購入
		/// </summary>
		private Purchaser purchaser;

		/// <summary>
		/// トラッキング
		/// </summary>
		private TrackingTool trackingTool;

		/// <summary>
		/// プッシュ通知
		/// </summary>
		private PushTool pushTool;

		/// <summary>
		/// たんまつえら～
		/// </summary>
		private CrashReportingTool crashReportingTool;

		/// <summary>
		/// Created last in Awake and given trackingTool as its listener, so it is terminated first
		/// in OnDestroy, before trackingTool.
		/// </summary>
		private FacebookService facebookService;
		#endregion

		/// <summary>
		/// [デバッグ]ハッキング検知したときに呼ばれる処理。エフェクトの表示
		/// </summary>
		public void OnHackDetected(string info)
		{
			// Hands the info text and the UI camera to XYSignCode, then reports the same text as a
			// tracking event under the "info" key.
			XYSignCode.GetInst().CreateHackedInfo(info, Instance.CanvasCamera);
			var eventArgs = new Dictionary<string, object>();
			eventArgs.Add("info", info);
			MEventSystem.getInstance().fire("key_common_track_event",
				new TrackingEventArgs("OnHackDetected", eventArgs));
		}

		/// <summary>
		/// 更新時処理可能なオブジェクトを登録する
		/// </summary>
		public void AddBehaviourUpdateable(IBehaviourUpdateable bu)
		{
			// The lists are only created in Awake, so registering before Awake has run throws.
			// Adding the same object twice makes it update twice per frame.
			enabledBehaviourUpdateable.Add(bu);
		}

		/// <summary>
		/// 更新時処理可能なオブジェクトを消去する
		/// </summary>
		public void RemoveBehaviourUpdateable(IBehaviourUpdateable bu)
		{
			// List.Remove drops only the first matching entry and does nothing if the object was
			// never added.
			enabledBehaviourUpdateable.Remove(bu);
		}

		/// <summary>
		/// 更新後処理可能なオブジェクトを登録する
		/// </summary>
		public void AddPostUpdatable(IPostUpdateable pu)
		{
			// Post-update objects run at the very end of Update, after scenes, cameras, UI, touch
			// effects and sound have updated.
			enabledPostUpdateable.Add(pu);
		}

		/// <summary>
		/// 更新後時処理可能なオブジェクトを消去する
		/// </summary>
		public void RemovePostUpdatable(IPostUpdateable pu)
		{
			// Removes one registration only; an object added twice keeps running once.
			enabledPostUpdateable.Remove(pu);
		}

		/// <summary>
		/// 最終処理可能なオブジェクトを登録する
		/// </summary>
		public void AddBehaviourLateUpdateable(IBehaviourLateUpdateable blu)
		{
			// Late-update objects run from Unity's LateUpdate, so they see this frame's results
			// from Update.
			enabledBehaviourLateUpdateable.Add(blu);
		}

		/// <summary>
		/// 最終処理可能なオブジェクトを消去する
		/// </summary>
		public void RemoveBehaviourLateUpdateable(IBehaviourLateUpdateable blu)
		{
			// Removes the first matching entry; nothing happens if the object is not registered.
			enabledBehaviourLateUpdateable.Remove(blu);
		}

		/// <summary>
		/// 起動時
		/// </summary>
		private void Awake()
		{
			// Set first so that anything initialized below can already reach GameMain.Instance.
			GameMain.Instance = this;
			// The GameObject carrying this component and its EventSystem survives scene loads;
			// every object built below is also marked DontDestroyOnLoad for the same reason.
			DontDestroyOnLoad(gameObject);
			Hardware.Initialize(new HardwareInitParam { entryPoint = this });
			Hardware.SetIdleTimerDisabled(true);
			// FixedUpdate
			Time.fixedDeltaTime = 10.0f;
			// Lets a single long frame report up to 10 seconds of Time.deltaTime instead of being
			// clamped to Unity's smaller default.
			Time.maximumDeltaTime = 10.0f;
			Application.runInBackground = true;

			// カメラ作成
			// サブカメラ
			var sc = CameraManager.CreateCamera("SubCamera", "Untagged", 0);
			// The sub camera is created inactive and only handed to CameraManager, which decides
			// when it is used.
			sc.gameObject.SetActive(false);
			SubCamera = sc;

			// メインカメラ
			MainCamera = CameraManager.CreateCamera("MainCamera", "MainCamera", -1);

			// おちゃ係長用カメラ
			var stereoCameraGameObject = new GameObject("StereoCamera");
			// The stereo camera clears to a transparent colour and has a culling mask of 0, so it
			// draws no layers. At depth 5 it sits between the main camera and the UI camera, and
			// it starts inactive.
			var stereoCamera = CameraManager.CreateCamera(stereoCameraGameObject);
			stereoCamera.backgroundColor = Color.clear;
			stereoCamera.clearFlags = CameraClearFlags.SolidColor;
			stereoCamera.cullingMask = 0;
			stereoCamera.depth = 5.0f;
			DontDestroyOnLoad(stereoCameraGameObject);
			stereoCameraGameObject.SetActive(false);
			StereoCamera = stereoCamera;

			// EventSystem
			var es = gameObject.AddComponent<EventSystem>();
			// A pointer has to move 10 pixels before a press counts as a drag, so small finger
			// jitter still registers as a tap.
			es.pixelDragThreshold = 10;
			var sipm = gameObject.AddComponent<StandaloneInputModule>();
			sipm.forceModuleActive = true;

			// UIカメラ
			var uiCameraGameObject = new GameObject("UICamera");
			// The UI camera is orthographic, clears only depth and has depth 10, so it draws after
			// the other cameras and overlays them. Its culling mask 32 is bit 5, which means only
			// layer 5 is rendered.
			var uiCamera = CameraManager.CreateCamera(uiCameraGameObject);
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 5.0f;
			uiCamera.nearClipPlane = -10.0f;
			uiCamera.clearFlags = CameraClearFlags.Depth;
			uiCamera.cullingMask = 32;
			uiCamera.depth = 10.0f;
			DontDestroyOnLoad(uiCameraGameObject);
			var uiCameraPhysics = uiCameraGameObject.AddComponent<CustomPhysics2DRaycaster>();
			// Uses the same bit as the culling mask, so only layer-5 2D colliders receive pointer
			// raycasts from this camera.
			uiCameraPhysics.eventMask = 32; //UIレイヤーを指定

			// Canvas
			var canvasGameObject = new GameObject("Canvas");
			Canvas canvas = canvasGameObject.AddComponent<Canvas>();
			var rectTransform = canvas.transform as RectTransform;
			canvas.renderMode = RenderMode.ScreenSpaceCamera;
			canvas.pixelPerfect = false;
			canvas.worldCamera = uiCamera;
			// Puts the canvas on layer 5, the only layer the UI camera draws.
			canvasGameObject.layer = 5;
			rectTransform.anchoredPosition3D = new Vector3(0.0f, 0.0f, 100.0f);
			// At a scale of 0.01, 100 canvas units make 1 world unit. For example, a
			// 1280-unit-wide layout spans 12.8 world units, which matches the division by 100 in
			// Resize.
			rectTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			DontDestroyOnLoad(canvasGameObject);

			// Ties the canvas to a 1280x720 reference resolution. Resize is subscribed to its
			// change notification further down, once UIGlobal and the other systems it touches
			// exist.
			LegacyUICanvasAutorotation orientation = new LegacyUICanvasAutorotation();
			orientation.SetCanvas(canvas);
			orientation.SetResolution(new Vector2(1280.0f, 720.0f));

			CanvasCamera = uiCamera;
			MainCanvas = canvas;
			mainCanvasOrientation = orientation;

			// VRNoteUI
			var VRUIObject = new GameObject("VRUI");
			DontDestroyOnLoad(VRUIObject);
			// The local variable shadows the field of the same name, so the field has to be set
			// through this.
			this.VRUIObject = VRUIObject;

			//LegacyUIリソース取得
			LegacyUICreatorResources creatorResources = new LegacyUICreatorResources();

			//ゲームデータ初期化
			GlobalData.Initialize(creatorResources);

			//ユーザーデータ初期化
			userData = new UserData();

			//UI作成初期化
			uiCreator = new LegacyUICreator(creatorResources);

			// GlobalData.Initialize must run first, because the language override and the
			// asset-bundle URL below read GlobalData.saveData and GlobalData.gameConfigData.
			TextUtil.Initialize();

			// Overwrites whatever language the save data holds, on every launch.
			GlobalData.saveData.language = Language.ChineseSimplified;

			// アセットマネージャ初期化
			AssetManager.SetDownloadURL(GlobalData.gameConfigData.GetAssetBundleUrl());
			AssetManager.SetSavePath(FileIO.GetDevicePath(FileDevice.Media));

			//回転イベントをハンドリング
			orientation.didChangeNotification += Resize;

			// カメラ管理初期化
			CameraManager.Initialize(MainCamera, SubCamera,this.StereoCamera);

			// NGワード初期化
			NgWord.Initialize();

			// マップアセット初期化
			MapManager.CreateInstance();

			// UIGlobal初期化
			UIGlobal.Initialize(CanvasCamera, MainCanvas, uiCreator);
			// UIGlobal gets the UI camera, the canvas and the same uiCreator that shares
			// creatorResources with GlobalData.
			UIPreset.Initialize();

			// 更新可能なオブジェクトリスト初期化
			enabledBehaviourUpdateable = new List<IBehaviourUpdateable>();
			enabledPostUpdateable = new List<IPostUpdateable>();
			// The lists exist from here on; the Add and Remove methods and the loops in Update and
			// LateUpdate all depend on them.
			enabledBehaviourLateUpdateable = new List<IBehaviourLateUpdateable>();

			// アンドロイドアクティビティリスナー初期化
			AndroidActivityListenerList.Initialize();
			// パーミッション初期化
			AndroidPermission.Initialize();

			// 通信初期化
			networkClient = new NetworkClient();

			// サーバー時間
			serverTime = new ServerTime();

			// 認証初期化
			authenticate = new Authenticate();

			// 購入初期化
			purchaser = new Purchaser();

			// トラッキング初期化
			trackingTool = new TrackingTool();

			// プッシュ通知初期化
			pushTool = new PushTool();

			// 例外結果報告ツール初期化
			crashReportingTool = new CrashReportingTool();
			// Services are built in a fixed order so later ones can take earlier ones. For
			// example, facebookService receives trackingTool just below.
			crashReportingTool.Initialize();

			// facebook
			facebookService = new FacebookService();
			facebookService.SetFacebookServiceListener(trackingTool);
			facebookService.Initialize();

			// Entered last, because BootMain.Start receives trackingTool, pushTool and GlobalData,
			// which all exist by now.
			SetState(StateId.Boot);
		}

		/// <summary>
		/// 終了時
		/// </summary>
		private void OnDestroy()
		{
			// facebook
			if (facebookService != null)
			{
				// Services stop in roughly the reverse of their creation order. Each reference is
				// set to null so a second pass does nothing.
				facebookService.Terminate();
				facebookService = null;
			}

			if (crashReportingTool != null)
			{
				crashReportingTool.Terminate();
				crashReportingTool = null;
			}

			if (pushTool != null)
			{
				pushTool.Terminate();
				pushTool = null;
			}

			if (trackingTool != null)
			{
				trackingTool.Terminate();
				trackingTool = null;
			}

			if (purchaser != null)
			{
				purchaser.Terminate();
				purchaser = null;
			}

			if (authenticate != null)
			{
				authenticate.Terminate();
				authenticate = null;
			}

			if (networkClient != null)
			{
				networkClient.Destroy();
				networkClient = null;
			}

			if (serverTime != null)
			{
				// serverTime has no shutdown call; the reference is only dropped.
				serverTime = null;
			}

			// UI破棄
			UIGlobal.uiManager.absoluteDeleteAll();
			// All UI is deleted through the manager before UIGlobal itself is terminated.
			UIGlobal.Terminate();

			// ゲームデータ破棄
			GlobalData.Terminate();

			// タッチエフェクト解放
			DestroyTouchEffect();

			// マップアセット解放
			MapManager.DestroyInstance();

			// NGワード解放
			NgWord.Terminate();

			// カメラ管理破棄
			CameraManager.Terminate();

			// 画面回転解放
			mainCanvasOrientation.didChangeNotification -= Resize;

			// パーミッション破棄
			AndroidPermission.Terminate();

			// アンドロイドアクティビティリスナー破棄
			AndroidActivityListenerList.Terminate();

			if (MainCanvas != null)
			{
				// The canvas and cameras were marked DontDestroyOnLoad in Awake, so they have to
				// be destroyed here explicitly.
				UnityEngine.Object.Destroy(MainCanvas.gameObject);
				MainCanvas = null;
			}

			if (CanvasCamera != null)
			{
				UnityEngine.Object.Destroy(CanvasCamera.gameObject);
				CanvasCamera = null;
			}

			if (StereoCamera != null)
			{
				UnityEngine.Object.Destroy(StereoCamera.gameObject);
				StereoCamera = null;
			}

			if (MainCamera != null)
			{
				UnityEngine.Object.Destroy(MainCamera.gameObject);
				MainCamera = null;
			}

			if (SubCamera != null)
			{
				UnityEngine.Object.Destroy(SubCamera.gameObject);
				SubCamera = null;
			}

			if(VRUIObject != null)
			{
				UnityEngine.Object.Destroy(VRUIObject);
				VRUIObject = null;
			}

			// Hardware was initialized first in Awake and is shut down last.
			Hardware.Terminate();
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			// セーフエリアのサイズ更新
			if (Hardware.screenSafeArea.Update())
			{
				// When the safe area has changed, the layout is recalculated as if the screen had
				// rotated.
				Resize(mainCanvasOrientation);
			}
			DebugGCWatcher.Update();
			InputManager.Update();
			UrlConnectionManager.Update();
			FileManager.Update();
			ResourceManager.Update();
			AssetManager.Update();
			mainCanvasOrientation.Update();
			UICanvasManager.getInstance().update();

			// The count is read once before the loop, so an object added during the loop first
			// runs on the next frame.
			for(int i = 0, count = enabledBehaviourUpdateable.Count; i < count; i++)
			{
				enabledBehaviourUpdateable[i].BehaviourUpdate();
			}

			// The scene updates after input, assets and registered objects have updated, and
			// before the camera and UI managers. This way the camera and UI react to state changes
			// made in the same frame.
			UpdateScene();
			CameraManager.Update();
			UIGlobal.uiManager.update();

			// Runs after the UI update, so a touch on this frame shows its effect on this frame.
			CheckTouchScreen();

			SoundManager.Update();

			for (int i = 0, count = enabledPostUpdateable.Count; i < count; i++)
			{
				enabledPostUpdateable[i].PostUpdate();
			}
		}

		/// <summary>
		/// 最終更新
		/// </summary>
		private void LateUpdate()
		{
			// Same cached-count loop as in Update: objects added here start running on the next
			// frame.
			for (int i = 0, count = enabledBehaviourLateUpdateable.Count; i < count; i++)
			{
				enabledBehaviourLateUpdateable[i].BehaviourLateUpdate();
			}
		}

		/// <summary>
		/// バックグラウンドへ遷移・復帰の通知
		/// </summary>
		private void OnApplicationPause(bool pauseStatus)
		{
			// データを保存する
			if(pauseStatus)
			{
				// Saving happens only when the app moves to the background (pauseStatus true), not
				// when it returns.
				GlobalData.Save();
				AssetManager.Save();
			}

			// 各シーン
			switch (state)
			{
				// Only the title and field scenes get pause notifications; the other states ignore
				// them.
				case StateId.Title:
					title.OnApplicationPause(pauseStatus);
					break;
				case StateId.Field:
					field.OnApplicationPause(pauseStatus);
					break;
			}

			// 突然の死の解析ツール
			crashReportingTool.OnApplicationPause(pauseStatus);
		}

		/// <summary>
		/// ゲーム終了時コール
		/// </summary>
		private void OnApplicationQuit()
		{
			// データを保存する
			GlobalData.Save();
		}

		/// <summary>
		/// 回転イベント
		/// </summary>
		private void Resize(LegacyUICanvasAutorotation sender)
		{
			// ハードウェア関係のサイズ補正
			Hardware.Resize();

			// Takes the height of the screen at the canvas's width. For example, a canvas width of
			// 1280 on a 1920x1080 screen gives 1280 / 1920 * 1080 = 720.
			var height = sender.GetCanvasSize().x / Screen.width * Screen.height;

			// orthographicSize is half the visible height in world units. Continuing the example,
			// 720 / 2 / 100 = 3.6.
			CanvasCamera.orthographicSize = height / 2.0f / 100.0f;

			//UI再配置
			UIGlobal.uiScreen.calledChangedScreenSize();
		}

		private void DestroyTouchEffect()
		{
			// Called from OnDestroy. Setting the field to null makes PlayTouchEffect create a new
			// effect if it is needed again.
			EffectManager.DestroyEffect(touchEffect);
			touchEffect = null;
		}

		/// <summary>
		/// タッチエフェクト再生
		/// </summary>
		private void PlayTouchEffect(ref Vector3 pos)
		{
			var effectObj = GlobalData.prefabTouchEffect;
			// With no prefab, or if the effect cannot be created, no effect plays for this tap.
			// Creation is tried again on the next tap.
			if (effectObj == null)
			{
				return;
			}
			if (touchEffect == null)
			{
				// One effect object is created on the first tap and reused for every later tap.
				touchEffect = EffectManager.CreateEffect(effectObj);
				if (touchEffect == null)
				{
					return;
				}

				// レイヤー一番上に
				touchEffect.SetLayer(5);
				// Draws the effect on layer 5 and at the order of canvas 31, so it appears above
				// the UI.
				touchEffect.SetOrderInLayer(UICanvasManager.getInstance().getCanvas(31).getOrderInLayer());

				// When playback ends, the effect is only disabled rather than destroyed, so the
				// next tap can enable and replay it.
				touchEffect.EffectFinished = (effect) => { effect.SetEnabled(false); };
				touchEffect.selfTransform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

				// シーン移動で消えないように
				DontDestroyOnLoad(touchEffect.gameObject);
			}
			// A new tap moves and restarts the same effect, so only one touch effect is visible at
			// a time.
			touchEffect.SetEnabled(true);
			touchEffect.selfTransform.localPosition = pos;
			touchEffect.Play();
		}

		/// <summary>
		/// タッチエフェクトの再生チェック
		/// </summary>
		private void CheckTouchScreen()
		{
			if (!GlobalData.saveData.configData.IsTouchEffectEnabled())
			{
				return;
			}
			Vector3 pos = Vector3.zero;
			bool flag = false;

			// A mouse press takes priority. Otherwise the first touch in its Began phase is used,
			// so at most one effect plays per frame.
			if (InputManager.GetMouseButtonDown(0))
			{
				pos = InputManager.GetMousePosition();
				flag = true;
			}
			else
			{
				for(var i = 0; i < InputManager.GetTouchCount(); i++)
				{
					var touch = InputManager.GetTouch(i);
					if(touch.GetPhase() == TouchPhase.Began)
					{
						pos = touch.GetPosition();
						flag = true;
						break;
					}
				}
			}
			if(flag)
			{
				// screenスペースのままだと手前からの距離が指定できないのでWorldSpace.
				// ortographicSize で手前からの距離を取る
				pos.z = CanvasCamera.orthographicSize;
				Vector3 worldPos = CanvasCamera.ScreenToWorldPoint(pos);
				PlayTouchEffect(ref worldPos);
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void UpdateScene()
		{
			// シーンを進める
			switch(state)
			{
				case StateId.Boot:
				// Each case updates the current scene. When that scene finishes, the case drops
				// it, enters the next state and returns, so the new scene's first Update happens
				// on the next frame.
				boot.Update();
				if (boot.IsFinished())
				{
					boot = null;
					SetState(StateId.Logo);
					return;
				}
				break;

				case StateId.Logo:
				logo.Update();
				if (logo.IsFinished())
				{
					logo = null;
					SetState(StateId.Title);
					return;
				}
				break;

				case StateId.Title:
				title.Update();
				if (title.IsFinished())
				{
					title = null;
					// Leaving the title always goes to the check for an existing character.
					SetState(StateId.CharacterCreatedCheck);
					return;
				}
				break;

				case StateId.SettingManagerInLoading:
				settingManagerInLoading.Update();
				if (settingManagerInLoading.IsFinished())
				{
					settingManagerInLoading = null;
					SetState(StateId.CharacterCreate);
					return;
				}
				break;

				case StateId.CharacterCreate:
				characterCreate.Update();
				if (characterCreate.IsFinished())
				{
					characterCreate = null;
					// Character-creation resources are released only if they were loaded.
					if (GlobalData.characterCreateResources != null)
					{
						GlobalData.characterCreateResources = null;
						UIResource.release();
					}
					// After local character creation, the character is registered online.
					SetState(StateId.OnlineCreateCharacter);
					return;
				}
				break;

				case StateId.Field:
				field.Update();
				if (field.IsFinished())
				{
					field = null;
					SetState(StateId.Title);
					return;
				}
				break;

				case StateId.CharacterCreatedCheck:
				characterCreateCheck.Update();
				if (characterCreateCheck.IsFinished())
				{
					// On error the flow goes back to the title. If a character exists it goes to
					// the field, and otherwise on to character creation.
					if (characterCreateCheck.IsError())
					{
						SetState(StateId.Title);
					}
					else
					{
						if (characterCreateCheck.IsCreate())
						{
							// The check's id is copied to authenticate before entering the field.
							authenticate.gameServerAuthId = characterCreateCheck.GetOriginalId();
							// SetState must come first, because it creates the FieldMain that
							// receives the starting map id.
							SetState(StateId.Field);
							field.SetStartFieldParameterRandom(characterCreateCheck.GetMapId());
						}
						else
						{
							SetState(StateId.SettingManagerInLoading);
						}
					}
					// Cleared only after its results have been read above.
					characterCreateCheck = null;
					return;
				}
				break;

				case StateId.OnlineCreateCharacter:
				createCharacter.Update();
				if (createCharacter.IsFinished())
				{
					if (createCharacter.IsError())
					{
						SetState(StateId.Title);
					}
					else
					{
						// After a successful online creation, the check runs again, and it then
						// leads into the field.
						SetState(StateId.CharacterCreatedCheck);
					}
					createCharacter = null;
					return;
				}
				break;
			}
		}

		/// <summary>
		/// 状態の設定
		/// </summary>
		private void SetState(StateId state)
		{
			// The state is stored before its scene is created, so OnApplicationPause and
			// UpdateScene see the new state from this point on.
			this.state = state;

			// 状態別の初期化
			switch (state)
			{
				// 起動
				case StateId.Boot:
				boot = new BootMain();
				boot.Start(trackingTool, pushTool, GlobalData.saveData, GlobalData.gameConfigData);
				break;

				// ロゴ
				case StateId.Logo:
				logo = new LogoMain();
				logo.Start(mainCanvasOrientation, GlobalData.saveData, uiCreator);
				// Records, in UTC ticks, when the logo scene started.
				GlobalData.appStartTime = System.DateTime.UtcNow.Ticks;
				break;

				// タイトル
				case StateId.Title:
				title = new TitleMain();
				title.Start(mainCanvasOrientation, networkClient, serverTime, authenticate, pushTool, GlobalData.messageResource.commonMessage, GlobalData.masterDatas, GlobalData.saveData, GlobalData.gameConfigData, uiCreator);
				GlobalData.titleStartTime = System.DateTime.UtcNow.Ticks;
				break;

				// 設定ダイアログ用マネージャー初期化
				case StateId.SettingManagerInLoading:
				settingManagerInLoading = new SettingManagerInLoadingMain();
				settingManagerInLoading.Start(mainCanvasOrientation, GlobalData.masterDatas, GlobalData.saveData, uiCreator);
				break;

				// キャラクター作成
				case StateId.CharacterCreate:
				characterCreate = new CharacterCreateMain();
				characterCreate.Start(CharacterCreateType.Default, true, mainCanvasOrientation, MapManager.GetInstance(), GlobalData.characterCreateResources, null, false, GlobalData.masterDatas,
					GlobalData.saveData, null, GlobalData.messageResource.commonMessage, uiCreator);
				break;

				// フィールド
				case StateId.Field:
				// フィールドのエフェクト・モデル (アクションポイントの印など) を読み込む
				GlobalData.fieldResource.Load();
				field = new FieldMain();
				field.Start(mainCanvasOrientation, networkClient, serverTime, authenticate, purchaser, trackingTool, pushTool, GlobalData.masterDatas, GlobalData.saveData, userData, GlobalData.gameConfigData,
					uiCreator, GlobalData.messageResource, GlobalData.fieldResource, GlobalData.battleResource);
				break;

				// キャラクター作成チェック
				case StateId.CharacterCreatedCheck:
				characterCreateCheck = new CharacterCreateCheckMain();
				// The check scene gets the network and authentication objects; UpdateScene later
				// reads its results to choose the next state.
				characterCreateCheck.Start(networkClient, authenticate, GlobalData.messageResource.commonMessage, GlobalData.gameConfigData, uiCreator);
				break;

				// キャラクター作成(オンライン)
				case StateId.OnlineCreateCharacter:
				createCharacter = new CreateCharacterMain();
				createCharacter.Start(networkClient, authenticate, GlobalData.gameConfigData, GlobalData.messageResource.commonMessage, GlobalData.saveData, uiCreator);
				break;
			}
		}

		/// <summary>
		/// 状態ID
		/// </summary>
		private enum StateId
		{
			/// <summary>
			/// ブート
			/// </summary>
			Boot,

			/// <summary>
			/// ロゴ
			/// </summary>
			Logo,

			/// <summary>
			/// タイトル
			/// </summary>
			Title,

			/// <summary>
			/// 設定ダイアログ用マネージャー
			/// </summary>
			SettingManagerInLoading,

			/// <summary>
			/// キャラクター作成
			/// </summary>
			CharacterCreate,

			/// <summary>
			/// フィールド
			/// </summary>
			Field,

			/// <summary>
			/// キャラクター作成済みかどうかのチェック
			/// </summary>
			CharacterCreatedCheck,

			/// <summary>
			/// オンラインでのキャラクター作成
			/// </summary>
			OnlineCreateCharacter,
		}

		private static EffectFinishedCallback en;
	}
}
