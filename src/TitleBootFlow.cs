/*
 * Runs the startup server checks as a chain of web requests, one per state. SetState calls each
 * state's Init method, which creates and starts a UrlConnection, and that connection's finish
 * callback picks the next state by calling SetState again. The order is CheckReview, then either
 * RegisterReviewUser (which ends the flow) or CheckGameMaintenance, CheckTermsDisplay,
 * AgreementTerms when terms must be shown, CheckOpenBrowser and CheckDisplayTitle. Every per-state
 * method that Update dispatches to is empty, so progress comes only from the callbacks. The caller
 * polls IsFinished and then reads the three flags to learn why the flow stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class TitleBootFlow
{
	private enum StateId
	{
		Null,
		CheckReview,
		RegisterReviewUser,
		CheckGameMaintenance,
		CheckTermsDisplay,
		AgreementTerms,
		CheckOpenBrowser,
		CheckDisplayTitle,

	}
	/// <summary>
	/// Null means either not started or finished. Update has no Null case, so nothing happens until
	/// Start is called.
	/// </summary>
	private StateId _state = StateId.Null;

	private GameConfigData _gameConfigData;
	private ServerTime _serverTime;
	private Authenticate _authenticate;
	private string _appVersion;

	/// <summary>
	/// Holds only the current step's request; each Init method overwrites it with a new connection.
	/// </summary>
	private UrlConnection _connection;

	private bool _gameMaintenance;
	private bool _networkError;
	private bool _banRefundError;

	/// <summary>
	/// Holds the terms version returned by checkTermsDisplay, which InitAgreementTerms sends back
	/// as version_number. It stays 0 when that response is not a JSON object.
	/// </summary>
	private int _agreeTermsVersion;

	public TitleBootFlow()
	{

	}

    /// <summary>
    /// Start resets the result flags and the terms version so an instance can be run again.
    /// SetState then sends the first request immediately, before any Update call.
    /// </summary>
    public void Start(GameConfigData gameConfigData, ServerTime serverTime, Authenticate authenticate, string appVersion)
    {
		_gameConfigData = gameConfigData;
		_serverTime = serverTime;
		_authenticate = authenticate;
		_gameMaintenance = false;
		_networkError = false;
		_agreeTermsVersion = 0;
		_appVersion = appVersion;
		_banRefundError = false;
		SetState(StateId.CheckReview);
	}

	public void Update()
	{
		switch(_state)
		{
			case StateId.CheckReview:				StateCheckReview();			break;
			case StateId.RegisterReviewUser:		StateRegisterReviewUser();	break;
			case StateId.CheckGameMaintenance:		StateCheckGameMaintenance();break;
			case StateId.CheckTermsDisplay:			StateCheckTermsDisplay();	break;
			case StateId.AgreementTerms:			StateAgreementTerms();		break;
			case StateId.CheckOpenBrowser:			StateCheckOpenBrowser();	break;
			case StateId.CheckDisplayTitle:			StateCheckDisplayTitle();	break;
		}
	}

	/// <summary>
	/// Returns true both before Start and after every ending, including network errors, maintenance
	/// and the ban refund case.
	/// </summary>
	public bool IsFinished()
	{
		return (_state == StateId.Null);
	}

	public bool IsNetworkError()
	{
		return _networkError;
	}

	public bool IsBanRefundError()
	{
		return _banRefundError;
	}

	public bool IsGameMaintenance()
	{
		return _gameMaintenance;
	}

	/// <summary>
	/// 状態を変更
	/// </summary>
	/// <param name="state"></param>
	private void SetState(StateId state)
	{
		_state = state;
		// Entering a state runs its Init method at once, so a SetState call inside a connection
		// callback starts the next request before that callback returns. Setting Null starts
		// nothing.
		switch(_state)
		{
			case StateId.CheckReview:				InitCheckReview();				break;
			case StateId.RegisterReviewUser:		InitRegisterReviewUser();		break;
			case StateId.CheckGameMaintenance:		InitCheckGameMaintenance();		break;
			case StateId.CheckTermsDisplay:			InitCheckTermsDisplay();		break;
			case StateId.AgreementTerms:			InitAgreementTerms();			break;
			case StateId.CheckOpenBrowser:			InitCheckOpenBrowser();			break;
			case StateId.CheckDisplayTitle:			InitCheckDisplayTitle();		break;
		}
	}

	// レビュー審査機能初期化
	private void InitCheckReview()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.getReviewInformation, _authenticate, _gameConfigData);
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			object jsonObject = JsonDecoder.Decode (connection.GetText());
			var data = jsonObject as Dictionary<string, object>;
			bool isUnderReview;
			string reviewVersion;
			if(data != null)
			{
				isUnderReview = data.GetBool("is_under_review");
				reviewVersion = data.GetString("review_version");
			}
			else
			{
				isUnderReview = false;
				reviewVersion = String.Empty;
			}
			// The flag is set only when is_under_review is true and review_version exactly equals
			// the version passed to Start. Any other version, or a response that is not a JSON
			// object, leads to CheckGameMaintenance.
			bool bReview = false;
			// 公開バージョンのみ審査が有効
			if(isUnderReview == true && reviewVersion != null && reviewVersion == _appVersion)
			{
				bReview = true;
			}
			if(bReview)
			{
				SetState(StateId.RegisterReviewUser);
			}
			else
			{
                SetState(StateId.CheckGameMaintenance);
			}
		};
		_connection.Start();
	}

	private void StateCheckReview()
	{

	}

	// レビューユーザー登録
	private void InitRegisterReviewUser()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.registerReviewUser, _authenticate, _gameConfigData);
		// On success this step ends the flow with no flag set, skipping the maintenance, terms,
		// open-browser and title checks.
		_connection.GetHttpBody().AddField("review_version", _appVersion);
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			SetState(StateId.Null);
		};
		_connection.Start();
	}

	private void StateRegisterReviewUser()
	{

	}

	// ゲームメンテナンス状況取得
	private void InitCheckGameMaintenance()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.checkGameMaintenance, _authenticate, _gameConfigData);
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			object jsonObject = JsonDecoder.Decode (connection.GetText());
			var data = jsonObject as Dictionary<string, object>;
			if(data != null)
			{
				_gameMaintenance = data.GetBool("is_game_maintenance");
			}
			else
			{
				// A maintenance response that is not a JSON object counts as maintenance, so the
				// flow stops with IsGameMaintenance true instead of continuing.
				_gameMaintenance = true;
			}
			if(_gameMaintenance == true)
			{
				// メンテナンス中
				SetState(StateId.Null);
			}
			else
			{
				SetState(StateId.CheckTermsDisplay);
			}
		};
		_connection.Start();
	}

	private void StateCheckGameMaintenance()
	{

	}

	// 利用規約状況取得
	private void InitCheckTermsDisplay()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.checkTermsDisplay, _authenticate, _gameConfigData);
		// The country code comes from the web shop language, and InitAgreementTerms sends the same
		// value again.
		_connection.GetHttpBody().AddField("country_code", _gameConfigData.GetWebShopLanguage());
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			object jsonObject = JsonDecoder.Decode (connection.GetText());
			var data = jsonObject as Dictionary<string, object>;
			bool displayTerms;
			if(data != null)
			{
				displayTerms = data.GetBool("is_terms_display");
				_agreeTermsVersion = data.GetInt("version_number");
			}
			else
			{
				// A response that cannot be parsed means no terms screen, so the flow moves
				// straight to CheckOpenBrowser.
				displayTerms = false;
			}
			if(displayTerms)
			{
				// 利用規約に同意していない
				SetState(StateId.AgreementTerms);
			}
			else
			{
				SetState(StateId.CheckOpenBrowser);
			}
		};
		_connection.Start();
	}

	private void StateCheckTermsDisplay()
	{

	}

	// 利用規約に同意
	private void InitAgreementTerms()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.agreeTerms, _authenticate, _gameConfigData);
		_connection.GetHttpBody().AddField("country_code", _gameConfigData.GetWebShopLanguage());
		_connection.GetHttpBody().AddField("version_number", _agreeTermsVersion);
		// HH writes a 24-hour clock, so a time of 2:05:09 PM is sent as 14:05:09.
		_connection.GetHttpBody().AddField("agreement_dt", _authenticate.GetDate().ToString ("yyyy-MM-dd HH:mm:ss"));
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			SetState(StateId.CheckOpenBrowser);
		};
		_connection.Start();
	}

	private void StateAgreementTerms()
	{
		
	}

	// ゲーム起動方式状態取得
	private void InitCheckOpenBrowser()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.checkOpenBrowser, _authenticate, _gameConfigData);
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			// The server time is updated from this response before its body is parsed.
			_serverTime.SetServerDateTime(connection, true);
			object jsonObject = JsonDecoder.Decode (_connection.GetText());
			var data = jsonObject as Dictionary<string, object>;
			bool openBrowser;
			string openBrowserParameter;
			bool isBan = false;
			int banNumber = 0;
			if(data != null)
			{
				openBrowser = data.GetBool("is_open_browser");
				openBrowserParameter = data.GetString("open_browser_parameter");
				isBan = data.GetBool("is_ban");
				banNumber = data.GetInt("ban_number");
			}
			else
			{
				openBrowser = false;
				openBrowserParameter = string.Empty;
				isBan = false;
				banNumber = 0;
			}

			// Only this exact combination of is_ban and ban_number stops the flow with
			// IsBanRefundError. Any other ban values continue to CheckDisplayTitle.
			if(isBan && banNumber == 5)
			{
				// アイテム返還処理
				_banRefundError = true;
				SetState(StateId.Null);
			}
			else
			{
				SetState(StateId.CheckDisplayTitle);
			}
		};
		_connection.Start();
	}

	private void StateCheckOpenBrowser()
	{

	}

	// タイトル表示状態取得
	private void InitCheckDisplayTitle()
	{
		_connection = UrlConnectionFactory.Create(eWebAPIName.checkDisplayTitle, _authenticate, _gameConfigData);
		_connection.didFailWithError = OnDidFailWithError;
		_connection.connectionDidFinishLoading = (connection)=>{
			object jsonObject = JsonDecoder.Decode (connection.GetText());
			var data = jsonObject as Dictionary<string, object>;
			bool isDisplayTitle;
			if(data != null)
			{
				isDisplayTitle = data.GetBool("is_display_title");
			}
			else
			{
				// A false is_display_title, or a response that is not a JSON object, ends the flow
				// flagged as maintenance. Only a true value ends it with no flag.
				isDisplayTitle = false;
			}
			if(isDisplayTitle)
			{
				SetState(StateId.Null);
			}
			else
			{
				// メンテナンスとして扱う
				_gameMaintenance = true;
				SetState(StateId.Null);
			}
		};
		_connection.Start();
	}

	private void StateCheckDisplayTitle()
	{
		
	}

	/// <summary>
	/// 通信に失敗した
	/// </summary>
    private void OnDidFailWithError(UrlConnection connection)
	{
		// A request failure in any state ends the flow with IsNetworkError true.
		_networkError = true;
		SetState(StateId.Null);
	}

}
}
