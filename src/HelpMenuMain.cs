/*
 * Shows one in-game web page chosen by a HelpType and closes it when the page's close button is
 * pressed. Update drives a state machine that Start enters at Load. It then steps Load to Init,
 * and Init to Update, where the web view is built and a URL is loaded or posted. After the close
 * button it steps Release to Null, at which IsFinished turns true. While the view exists, the
 * shared FieldContext has networkErrorCheckDisabled set, and Release clears it when it destroys
 * the view.
 */
using UnityEngine;

namespace Briletro
{
    public class HelpMenuMain : UIControllableObserverListner, IScene 
    {
		/// <summary>
		/// Null is both the state before Start and the finished state, so IsFinished also returns
		/// true for an instance on which Start was never called.
		/// </summary>
		enum StateId
		{
			Null    = 0,					/* ステート無し								*/
			Load    = 1,					/* 素材ロード待ち								*/
			Init    = 2,					/* 初期化										*/
			Update  = 3,					/* アップデート(通常処理を実施)					*/
			Release = 4,					/* 解放(Finishedを返すのを待つだけの状態)		*/
		};
		
		private StateId							_state;				// ステイト
		private FieldMessageResource			_message;			// メッセージ
		private FieldContext					_fieldContext;		// フィールドコンテキスト
		private UIWebView						_uiWebView;			// WEBビュー
		private Authenticate					_authenticate;		// 認証情報
		private GameConfigData					_gameConfigData;	// ゲーム設定情報
		/// <summary>
		/// Chooses which page Init opens; a HelpType not handled in Init's switch opens no view.
		/// </summary>
		private HelpType _bootType;

		public HelpMenuMain()
		{
		}

		// // 初期化
		public void Start (HelpType type, FieldContext fieldContext, Authenticate authenticate, GameConfigData gameConfigData)
		{
			_bootType = type;
			_message = fieldContext.messageResource;
			_fieldContext = fieldContext;
			_authenticate = authenticate;
			_gameConfigData = gameConfigData;

			// ロード待ち
			SetState(StateId.Load);
		}

		// // 更新
		public void Update()
		{
			// A state change made inside a handler is acted on by the next call, so after Start
			// the view is created on the second Update, and the instance reports finished one call
			// after Release is entered.
			switch(_state)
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

		public void UpdateAnimation(){}

		public bool IsFinished(){ return _state == StateId.Null; }

		// 破棄
		public void Destroy ()
		{
			// Destroy removes the view and resets networkErrorCheckDisabled but leaves _state as
			// it is, so IsFinished is not changed by it.
			Release();
		}

		public void TotalizedEnableStatedChanged(bool enable){}

		public void CalledChangedScreenSize ()
		{
			// Only the Update and Null states reach LocateObjects, whose body is empty, so a
			// screen-size change has no visible effect in any state.
			switch(_state)
			{
			// まだ生成してないので処理しない
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;
			default:
				LocateObjects();
				break;
			}
		}

		// ステート設定
		private void SetState(StateId state)
		{
			// Only Load has an entry action here; every other state is just stored and handled by
			// the next Update.
			_state = state;

			switch(_state)
			{
			case StateId.Load:
				Load();
				break;
			}
		}

		// ロード
		private void Load()
		{
		}
		
		// 初期化
		private void Init()
		{
			// Each case creates the view, sets its title, requests its page and sets
			// networkErrorCheckDisabled; a HelpType outside these cases leaves _uiWebView null, so
			// StateUpdate has no close button to poll and the state stays Update.
			switch( _bootType )
			{
				case HelpType.Information:
				ShowInformation();
				break;
				
				case HelpType.Help:
				ShowHelp();
				break;
				
				case HelpType.Terms:
				ShowTerms();
				break;
				
				case HelpType.PrivacyPolicy:
				ShowPrivacyPolicy();
				break;
				
				case HelpType.Contact:
				ShowContact();
				break;
				
				case HelpType.FAQ:
				ShowFAQ();
				break;
				
				case HelpType.Enquete:
				ShowEnquete();
				break;

			}

			// 次のステートへ
			SetState(StateId.Update);

		}
		
		// 解放
		private void Release()
		{

			// Viewを生成している場合は削除
			if( _uiWebView != null)
			{
				// The flag is reset only inside this null check because the Show method that set
				// it also created the view, tying the flag to the view's lifetime.
				_uiWebView.setDestroyImmediately();
				_uiWebView = null;
				_fieldContext.networkErrorCheckDisabled = false;
			}

		}

		// // ロード
		private void StateLoad()
		{
			// 作成へ
			SetState(StateId.Init);
		}
		
		// 初期化
		private void StateInit()
		{
			Init();
		}

		// // 制御
		private void StateUpdate()
		{

			if( _uiWebView != null )
			{
				// Polled on every Update call; BackRootMenu only moves to Release, and the view is
				// destroyed on the following call.
				if( _uiWebView.getPushedCloseButton() )
				{
					BackRootMenu();
					return;
				}
			}
		}
		
		// 解放
		private void StateRelease()
		{
			Release();
			// ステート移行
			SetState(StateId.Null);
		}

		private void LocateObjects ()
		{
		}


		private void ShowInformation()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_INFORMATION_TITLE));
			// Information is fetched with a plain loadURL, while the other pages use postURL with
			// form data built from the authentication and config objects for a page-specific web
			// API name.
			_uiWebView.loadURL(_gameConfigData.GetInformationUrl());
			// resume follows the setSuspendImmediately applied in CreateWebView, after the title
			// and page request are already set.
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void ShowHelp()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_MANUAL_2_TITLE));
			_uiWebView.postURL(_gameConfigData.GetInGameHelpUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopGameGuide,_authenticate,_gameConfigData));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void ShowTerms()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_USER_POLICY_TITLE));
			_uiWebView.postURL(_gameConfigData.GetInGameTermsUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopOutlineRule,_authenticate,_gameConfigData));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void ShowPrivacyPolicy()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_PRIVACY_POLICY_TITLE));
			_uiWebView.postURL(_gameConfigData.GetInGamePrivacyPolicyUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopOutlinePrivacy,_authenticate,_gameConfigData));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void ShowContact()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_CONTACT_TITLE));
			_uiWebView.postURL(_gameConfigData.GetInGameContactUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopContact,_authenticate,_gameConfigData));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void ShowEnquete()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_ENQUETE_TITLE));
			_uiWebView.postURL(_gameConfigData.GetInGameContactUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopEnquete,_authenticate,_gameConfigData));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void ShowFAQ()
		{
			CreateWebView();
			_uiWebView.setTitle(_message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_ALERT_FAQ_TITLE));
			_uiWebView.postURL(_gameConfigData.GetInGameQuestionUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopFAQ,_authenticate,_gameConfigData));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}
		
		private void CreateWebView()
		{
			if(_uiWebView == null)
			{
				// The view goes on the canvas for the WEB_VIEW layer and is registered with the UI
				// manager before it is suspended, made visible and given a fade animation.
				_uiWebView = new UIWebView(UICanvasManager.getInstance().getCanvas(UICANVAS_LAYER.WEB_VIEW));
				// UI管理にコンテンツを追加
				UIGlobal.uiManager.instantiateAndAdd(_uiWebView);
				_uiWebView.setSuspendImmediately();
				_uiWebView.setVisible(true);
				_uiWebView.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
			}
		}

		private void BackRootMenu()
		{
			SetState(StateId.Release);
		}
	}
}
