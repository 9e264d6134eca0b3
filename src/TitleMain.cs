/*
 * Drives the title screen as a state machine. Start begins loading, Update calls the current
 * state's handler each frame, and SetState changes the state and runs that state's entry step.
 * Load builds the screen and moves to Touch, which branches to download, contact or login. A
 * successful login leads to BootCheck and then to Release, which tears down and finishes. Failures
 * go through ShowAlert, which reuses one popup and remembers the state to enter after OK.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// タイトルシーン。設定の読み直し (TitleLoadFlow)、画面タッチでサインイン (Authenticate)、
	/// その認証での起動チェックとサーバー時刻 (TitleBootFlow)、通ればゲーム開始として終わる。
	/// 追加データのダウンロード (TitleAssetDownloadAllFlow のあと AssetManager.DownloadAll) とお問い合わせ (TitleContact) はボタンから
	/// </summary>
	public class TitleMain : IScene
	{
		/// <summary>
		/// Null has no handler, so after Release, Update does nothing. Alert is entered only
		/// through ShowAlert.
		/// </summary>
		private enum StateId
		{
			Null,
			Load,
			BootCheck,
			Touch,
			Login,
			AssetDownloadAll,
			Contact,
			Alert,
			Release,
		}

		private StateId _state;
		/// <summary>
		/// The state entered once the alert closes, set by ShowAlert.
		/// </summary>
		private StateId _stateAfterAlert;

		private LegacyUICanvasAutorotation _canvasOrientation;
		private NetworkClient _networkClient;
		private ServerTime _serverTime;
		private Authenticate _authenticate;
		private PushTool _pushTool;
		private Message _commonMessage;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private GameConfigData _gameConfigData;
		private LegacyUICreator _uiCreator;

		private TitleLoadFlow _loadFlow;
		private TitleBootFlow _bootFlow;
		private TitleAssetDownloadAllFlow _assetDownloadAllFlow;
		private IAssetRequestAsync _downloadAllRequest;
		/// <summary>
		/// Set by the DownloadAll completion callback and read in StateAssetDownloadAll.
		/// </summary>
		private bool _downloadAllFinished;
		private TitleContact _contact;
		/// <summary>
		/// Created on the first Contact visit and kept suspended between visits.
		/// </summary>
		private UIWebView _uiWebView;

		private RawImage _bg;
		private Text _version;
		private CanvasPartsButtonComponent _touchButton;
		private LegacyUIRawImageButton _downloadAllButton;
		private LegacyUIRawImageButton _contactButton;
		private Text _progress;
		private LegacyUIConnectingIcon _connectingIcon;
		private UIPopupWindow _alert;

		private bool _finished;
		/// <summary>
		/// Set by OnApplicationPause, and only the Touch state checks it.
		/// </summary>
		private bool _paused;

		public void Start(LegacyUICanvasAutorotation canvasOrientation, NetworkClient networkClient, ServerTime serverTime, Authenticate authenticate, PushTool pushTool,
			Message commonMessage, MasterDatas masterDatas, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_canvasOrientation = canvasOrientation;
			_networkClient = networkClient;
			_serverTime = serverTime;
			_authenticate = authenticate;
			_pushTool = pushTool;
			_commonMessage = commonMessage;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_gameConfigData = gameConfigData;
			_uiCreator = uiCreator;
			_finished = false;

			UIResource.titleInit(_saveData);
			_loadFlow = new TitleLoadFlow();
			_loadFlow.Start(_gameConfigData, _saveData);
			// Load has no entry step in SetState, and its flow was started just above.
			SetState(StateId.Load);
		}

		public void Destroy()
		{
			// Each piece is checked and cleared, so calling Destroy again skips what is already
			// gone.
			if (_alert != null)
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}
			if (_uiWebView != null)
			{
				_uiWebView.setDestroyImmediately();
				_uiWebView = null;
			}
			if (_connectingIcon != null)
			{
				_connectingIcon.Destroy();
				_connectingIcon = null;
			}
			if (_bg != null)
			{
				// Destroying the background GameObject also removes the version text, touch area,
				// buttons and progress text parented under it in CreateScreen, so their fields are
				// only cleared.
				Object.Destroy(_bg.gameObject);
				_bg = null;
				_version = null;
				_touchButton = null;
				_downloadAllButton = null;
				_contactButton = null;
				_progress = null;
			}
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.Load:		StateLoad();		break;
			case StateId.BootCheck:	StateBootCheck();	break;
			case StateId.Touch:		StateTouch();		break;
			case StateId.Login:		StateLogin();		break;
			case StateId.AssetDownloadAll:	StateAssetDownloadAll();	break;
			case StateId.Contact:	StateContact();		break;
			case StateId.Alert:		StateAlert();		break;
			case StateId.Release:	StateRelease();		break;
			}
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void OnApplicationPause(bool pauseStatus)
		{
			_paused = pauseStatus;
		}

		private void SetState(StateId state)
		{
			// The state is stored first, then the entry step for the new state runs.
			_state = state;
			switch (_state)
			{
			case StateId.BootCheck:
				// The icon stays up until StateBootCheck hides it. Coming back after an alert
				// builds a new flow, so the whole check reruns.
				_connectingIcon.Show();
				_bootFlow = new TitleBootFlow();
				_bootFlow.Start(_gameConfigData, _serverTime, _authenticate, Application.version);
				break;
			case StateId.Touch:
				// Old presses are cleared so an earlier tap does not fire again on return to
				// Touch.
				_touchButton.isClicked = false;
				_downloadAllButton.ClearPushedStatus();
				_contactButton.ClearPushedStatus();
				break;
			case StateId.AssetDownloadAll:
				// Clearing the request makes StateAssetDownloadAll run the preparation flow first.
				_downloadAllRequest = null;
				_assetDownloadAllFlow = new TitleAssetDownloadAllFlow();
				_assetDownloadAllFlow.Start(_connectingIcon, _gameConfigData, _saveData);
				break;
			case StateId.Contact:
				if (_uiWebView == null)
				{
					_uiWebView = new UIWebView(UICanvasManager.getInstance().getCanvas(UICANVAS_LAYER.WEB_VIEW));
					UIGlobal.uiManager.instantiateAndAdd(_uiWebView);
					// The web view is suspended right after creation and then handed to
					// TitleContact.
					_uiWebView.setSuspendImmediately();
					_uiWebView.setVisible(true);
				}
				_contact = new TitleContact();
				_contact.Start(new TitleTerms(), _authenticate, _connectingIcon, _commonMessage, _saveData, _gameConfigData, _uiWebView);
				break;
			case StateId.Login:
				// 認証はサインインを始めるときに用意する (TitleContact と同じ)
				if (!_authenticate.IsReady())
				{
					_authenticate.Initialize(_gameConfigData, _saveData.language);
				}
				// A login is started each time Login is entered, and StateLogin polls until it is
				// done.
				_authenticate.Login();
				break;
			}
		}

		// 設定の読み直しとタイトル画像の読み込みを待ち、画面を作る
		private void StateLoad()
		{
			_loadFlow.Update();
			// Both the load flow and the title resources must finish. CreateScreen runs before
			// Touch because Touch's entry step uses the buttons it creates.
			if (_loadFlow.IsFinished() && UIResource.titleCheckLoadingFinished())
			{
				CreateScreen();
				SetState(StateId.Touch);
			}
		}

		private void StateBootCheck()
		{
			_bootFlow.Update();
			if (!_bootFlow.IsFinished())
			{
				return;
			}
			_connectingIcon.Hide();
			// Checks run in the order network error, maintenance, then ban, and every alert leads
			// back to BootCheck for a full retry.
			if (_bootFlow.IsNetworkError())
			{
				ShowAlert(CommonMsgNo.TITLE_MSG_ALERT_COMMUNI_ERROR, StateId.BootCheck);
			}
			else if (_bootFlow.IsGameMaintenance())
			{
				ShowAlert(CommonMsgNo.TITLE_MSG_ALERT_MAINTENANCE, StateId.BootCheck);
			}
			else if (_bootFlow.IsBanRefundError())
			{
				ShowAlert(CommonMsgNo.TITLE_MSG_ALERT_BAN, StateId.BootCheck);
			}
			else
			{
				// Only a fully passed check reaches Release.
				SetState(StateId.Release);
			}
		}

		// 画面のタッチでサインインへ。ボタンは追加データのダウンロードとお問い合わせへ
		private void StateTouch()
		{
			// Taps are ignored while the app is paused.
			if (_paused)
			{
				return;
			}
			// Download wins over contact, and contact wins over the full-screen touch, when
			// several are pressed in one frame.
			if (_downloadAllButton.GetPushedFlag())
			{
				SetState(StateId.AssetDownloadAll);
			}
			else if (_contactButton.GetPushedFlag())
			{
				SetState(StateId.Contact);
			}
			else if (_touchButton.isClicked)
			{
				SetState(StateId.Login);
			}
		}

		// 設定とマニフェストを読み直してから、キャッシュに無いか古いアセットを全てダウンロードする
		private void StateAssetDownloadAll()
		{
			// The preparation flow runs first, and only after it finishes is the download request
			// made.
			if (_downloadAllRequest == null)
			{
				_assetDownloadAllFlow.Update();
				if (_assetDownloadAllFlow.IsFinished())
				{
					_downloadAllFinished = false;
					// The callback only sets the flag, and the flag is read on later frames.
					_downloadAllRequest = AssetManager.DownloadAll(() => _downloadAllFinished = true);
				}
				return;
			}
			// Progress is shown as a whole percent, for example 0.437 becomes 43 because the cast
			// truncates.
			_progress.text = _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_DOWNLOADING) + " " + (int)(_downloadAllRequest.GetProgress() * 100.0f) + "%";
			if (_downloadAllFinished)
			{
				SetState(StateId.Touch);
			}
		}

		private void StateContact()
		{
			_contact.Update();
			if (_contact.IsFinished())
			{
				// 閉じたお問い合わせの窓はしまい、次に開くときに resume する
				_uiWebView.setSuspendImmediately();
				SetState(StateId.Touch);
			}
		}

		private void StateLogin()
		{
			// Waits each frame until login is done.
			if (!_authenticate.IsLoginDone())
			{
				return;
			}
			// 起動チェックの通信はこの認証で送る
			if (_authenticate.GetAuthResultCode() == GarnorexAuthResultCode.Success)
			{
				SetState(StateId.BootCheck);
			}
			else
			{
				// A failed login shows the communication alert and returns to Touch after OK.
				ShowAlert(CommonMsgNo.TITLE_MSG_ALERT_COMMUNI_ERROR, StateId.Touch);
			}
		}

		// OK で閉じたら次へ
		private void StateAlert()
		{
			// Closing takes two steps: once a button result arrives the popup is suspended, and
			// when that suspension completes the stored next state is entered.
			if (_alert.getSuspendFlag())
			{
				if (_alert.getSuspendedFlagWithOutClosing())
				{
					SetState(_stateAfterAlert);
				}
			}
			else if (_alert.getResult() != -1)
			{
				_alert.setSuspendImmediately();
			}
		}

		private void StateRelease()
		{
			// Release runs once: it tears down the UI, releases the resources, finishes, then
			// moves to Null so Update stops calling handlers.
			Destroy();
			UIResource.release();
			_finished = true;
			SetState(StateId.Null);
		}

		private void CreateScreen()
		{
			// The alpha-split materials are registered before any title image is created.
			UIResource.addAlphaSplitMaterial(UIResource.NUM.TITLE_COMMON_2, UIResource.NUM.TITLE_COMMON_2_ALPHA, _uiCreator);
			UIResource.addAlphaSplitMaterial(UIResource.NUM.TITLE_COMMON_LOCALIZE_2, UIResource.NUM.TITLE_COMMON_LOCALIZE_2_ALPHA, _uiCreator);
			UIResource.addAlphaSplitMaterial(UIResource.NUM.TITLE_COMMON_3, UIResource.NUM.TITLE_COMMON_3_ALPHA, _uiCreator);
			UIResource.addAlphaSplitMaterial(UIResource.NUM.TITLE_COMMON_LOCALIZE_3, UIResource.NUM.TITLE_COMMON_LOCALIZE_3_ALPHA, _uiCreator);

			Transform canvas = UICanvasManager.getInstance().getCanvas(0).canvasTransform;
			_bg = _uiCreator.CreateRawImage();
			_bg.gameObject.name = "Title";
			_bg.rectTransform.SetParent(canvas, false);
			_bg.texture = UIResource.getResource(UIResource.NUM.TITLE_BG) as Texture;
			_bg.rectTransform.anchorMin = Vector2.zero;
			_bg.rectTransform.anchorMax = Vector2.one;
			// Anchors from 0 to 1 with zero sizeDelta stretch the image over the whole canvas.
			_bg.rectTransform.sizeDelta = Vector2.zero;

			_version = _uiCreator.CreateText();
			_version.gameObject.name = "Version";
			_version.rectTransform.SetParent(_bg.rectTransform, false);
			_version.text = _commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_APPLICATION_VERSION) + " " + Application.version;

			// 画面全体がタッチを受ける
			_touchButton = _uiCreator.CreateButton();
			_touchButton.gameObject.name = "Touch";
			RectTransform touch = _touchButton.GetComponent<RectTransform>();
			touch.SetParent(_bg.rectTransform, false);
			touch.anchorMin = Vector2.zero;
			touch.anchorMax = Vector2.one;
			touch.sizeDelta = Vector2.zero;

			Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
			// Both buttons are 128 by 64, placed at x -80 and +80 on y -280, with progress text
			// above them at y -220.
			_downloadAllButton = _uiCreator.CreateChoiceButton(_bg.rectTransform, texture, 128, 64, _commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_ASSET_DOWNLOAD_ALL));
			_downloadAllButton.SetPosition(-80.0f, -280.0f);
			_contactButton = _uiCreator.CreateChoiceButton(_bg.rectTransform, texture, 128, 64, _commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_CONTACT_US));
			_contactButton.SetPosition(80.0f, -280.0f);

			_progress = _uiCreator.CreateText();
			_progress.gameObject.name = "Progress";
			_progress.rectTransform.SetParent(_bg.rectTransform, false);
			_progress.rectTransform.anchoredPosition = new Vector2(0.0f, -220.0f);

			_connectingIcon = new LegacyUIConnectingIcon();
			// The connecting icon is built on the FixedNormal canvas, not under the background, so
			// Destroy removes it separately.
			_connectingIcon.Create(UICanvasManager.getInstance().getCanvas((int)UICanvasCamera.FixedNormal).canvasTransform, _uiCreator);
		}

		private void ShowAlert(int messageId, StateId next)
		{
			string msg = _commonMessage.GetMessage(messageId);
			// One popup is reused: it is created the first time, resumed on later calls, and given
			// the new text each time.
			if (_alert == null)
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, msg, _commonMessage.GetMessage(Message.ID.ALERT_COMMON_OK));
				UIGlobal.uiManager.instantiateAndAdd(_alert);
			}
			else
			{
				_alert.resume();
			}
			_alert.setText(msg);
			_alert.setDefaultPosition();
			_stateAfterAlert = next;
			// _state is set directly instead of through SetState, so Alert has no entry step.
			_state = StateId.Alert;
		}
	}
}
