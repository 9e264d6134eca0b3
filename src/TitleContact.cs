/*
 * Drives the in-game contact screen from Update. It first runs a TitleTerms dialog, and only after
 * Agree does it log in through Authenticate and open the contact URL in the web view, posting data
 * built for shopContact. A Disagree result, a failed login or the web view's close button sets the
 * state back to Null, which IsFinished reports. The constructor does nothing, so Start must supply
 * the collaborators and begin the flow.
 */
using UnityEngine;

namespace Briletro
{
public class TitleContact
{
	private enum StateId
	{
		Null,
		StartTermsAuthContact,
		WaitTermsAuthContact,
		StartAuthContact,
		WaitAuthContactLogin,
		WaitAuthContactMenu
	}
	private StateId _state = StateId.Null;

	// 利用規約
	private TitleTerms _terms;

	// 認証情報
	private Authenticate _authenticate;

	// 接続中
	private LegacyUIConnectingIcon _connectingIcon;

	// コモンメッセージデータ
	private Message _commonMessage;

	// セーブデータ
	private SaveData _saveData;

	// ゲーム設定情報
	private GameConfigData _gameConfigData;

	// WEBView
	private UIWebView _uiWebView;

	public TitleContact()
	{
		
	}

	public void Start(TitleTerms terms, Authenticate authenticate, LegacyUIConnectingIcon connectingIcon, Message commonMessage, SaveData saveData, GameConfigData gameConfigData, UIWebView uiWebView)
	{
		_terms = terms;
		_authenticate = authenticate;
		_connectingIcon = connectingIcon;
		_commonMessage = commonMessage;
		_saveData = saveData;
		_gameConfigData = gameConfigData;
		_uiWebView = uiWebView;

		SetState(StateId.StartTermsAuthContact);
	}

	public void Update()
	{
		switch(_state)
		{
			case StateId.StartTermsAuthContact:{
				_terms.Start(_commonMessage, _saveData, _gameConfigData, _uiWebView, 1, true);
				SetState(StateId.WaitTermsAuthContact);
				break;
			}
			case StateId.WaitTermsAuthContact:{
				_terms.Update();
				if(_terms.IsFinished())
				{
					TitleTerms.MenuResult result = _terms.GetResult();
					// A finished dialog whose result is neither Agree nor Disagree leaves the
					// state unchanged, so this check repeats on the next Update.
					if(result == TitleTerms.MenuResult.Agree)
					{
						SetState(StateId.StartAuthContact);
					}
					else if(result == TitleTerms.MenuResult.Disagree)
					{
						SetState(StateId.Null);
					}
				}
				break;
			}
			case StateId.StartAuthContact:{
				// Initialize runs only when the authenticator is not ready yet, while Login is
				// called every time this state is entered.
				if(!_authenticate.IsReady())
				{
					_authenticate.Initialize(_gameConfigData, _saveData.language);
				}
				_authenticate.Login();
				_connectingIcon.Show();
				SetState(StateId.WaitAuthContactLogin);
				break;
			}
			case StateId.WaitAuthContactLogin:{
				if(_authenticate.IsLoginDone())
				{
					GarnorexAuthResultCode authResultCode = _authenticate.GetAuthResultCode();
					// Success opens the contact page. IntentAccessPermission keeps this state and
					// the connecting icon, so the result is checked again next frame. Any other
					// code hides the icon and ends the flow.
					if(authResultCode == GarnorexAuthResultCode.Success)
					{
						_connectingIcon.Hide();

						_uiWebView.setTitle(_commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_CONTACT_US));
						_uiWebView.setEnableCloseButton(true);
						_uiWebView.setEnableAlertBack(true);
						_uiWebView.postURL(_gameConfigData.GetInGameContactUrl(), UrlConnectionFactory.CreatePostData(eWebAPIName.shopContact, _authenticate, _gameConfigData));
						_uiWebView.resume();

						// メニューへ
						SetState(StateId.WaitAuthContactMenu);
					}
					else if(authResultCode == GarnorexAuthResultCode.IntentAccessPermission)
					{
						//何もしない
					}
					else
					{
						_connectingIcon.Hide();
						SetState(StateId.Null);
					}
				}
				break;
			}
			case StateId.WaitAuthContactMenu:{
				// The flow stays in this state until the web view reports that its close button
				// was pressed.
				if(_uiWebView.getPushedCloseButton())
				{
					_uiWebView.hideAndBlank();
					SetState(StateId.Null);
				}
				break;
			}
		}
	}

	public bool IsFinished()
	{
		return (_state == StateId.Null);
	}

	/// <summary>
	/// 状態を変更
	/// </summary>
	private void SetState(StateId state)
	{
		_state = state;
	}
}
}
