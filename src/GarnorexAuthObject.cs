/*
 * Runs the account login as a per-frame state machine. Login resets the result and sets the first
 * state. Unity's Update then moves through the maintenance check, device id, token check, token
 * fetch and id fetch until StateLogin saves the records and reports success. Each network step
 * starts a UrlConnection and switches to a wait state in which Update does nothing; its callbacks
 * either move to the next state or set _loginDone with an error code. Callers poll IsLoginDone and
 * GetResultCode, and read the id, token, platform and state from the current AuthData record.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

namespace Briletro
{
	public class GarnorexAuthObject : MonoBehaviour
	{
		/// <summary>
		/// Evaluated once when the class is first used; every request URL begins with this value.
		/// </summary>
		private static readonly string AuthServer = new GameConfigData().GetAuthServerUrl();
		private const string AuthFilename = "../garnorex_auth.json";
	
		private enum StateId
		{
			Null = 0,
			CheckMaintenance,
			CheckGarnorexUUID,
			WaitGetGarnorexUUID,
			CheckGarnorexToken,
			WaitCheckGarnorexToken,
			GetGarnorexToken,
			WaitGetGarnorexToken,
			CheckGarnorexId,
			WaitGetGarnorexId,
			Login,
		};
	
		/// <summary>
		/// Null is the idle state: Update does nothing until Login sets CheckMaintenance, and
		/// StateLogin returns to Null. After a request error the state stays in its wait state, so
		/// Update stays idle until Login is called again.
		/// </summary>
		private StateId _state;
		private bool _loginDone;
		private GarnorexAuthResultCode _resultCode;
		private bool _closeMenu;
		private bool _refreshTokenDone;
		private bool _ignoreMainteCheck;
	
		private class AuthData
		{
			public string uuid = string.Empty;
			public string garnorexToken = string.Empty;
			public string garnorexId = string.Empty;
			public string platform = string.Empty;
			public string state = string.Empty;
		};
	
		/// <summary>
		/// _authData is the record being logged in, and LoadAuthList replaces it at the start of
		/// each login. On a successful id fetch it is put at the front of _authList, which
		/// SaveAuthList writes out.
		/// </summary>
		private AuthData _authData = new AuthData();
		private List<AuthData> _authList = new List<AuthData>();
	
		public void Initialize(string langCode, string url)
		{
		}
	
		public void EnableIgnoreMaintecheck()
		{
			_ignoreMainteCheck = true;
		}
	
		public void SetOfficialSiteUrl(string offcialSiteUrl)
		{
		}
	
		public void SetContactSiteUrl(string contactSiteUrl)
		{		
		}
	
		public string GetGarnorexId()
		{
			return _authData.garnorexId;
		}
	
		public string GetGarnorexToken()
		{
			return _authData.garnorexToken;
		}
	
		public void Login()
		{
			// Resetting to Failed here means any finish path that does not assign its own code
			// leaves Failed as the reported result.
			_loginDone = false;
			_resultCode = GarnorexAuthResultCode.Failed;
	
			_state = StateId.CheckMaintenance;
		}
	
		public bool IsLoginDone()
		{
			return _loginDone;
		}
	
		public GarnorexAuthResultCode GetResultCode()
		{
			return _resultCode;
		}
		public void CheckToken()
		{

		}

		public void RefreshToken()
		{
			// Completes at once without a request, so IsRefreshTokenDone is true right after the
			// call and nothing shown resets it.
			_refreshTokenDone = true;
		}
	
		public bool IsRefreshTokenDone()
		{
			return _refreshTokenDone;
		}
	
		public void ShowGarnorexAccountMenu()
		{
			// The close flag is set as soon as the menu is requested, so
			// IsCloseGarnorexAccountMenu reports it closed straight away.
			_closeMenu = true;
		}
	
		public void CloseGarnorexAccountMenu()
		{
			
		}
	
		public bool IsCloseGarnorexAccountMenu()
		{
			return _closeMenu;
		}
	
		public string GetAuthenticationType()
		{
			return _authData.platform;
		}
	
		public string GetAuthenticationState()
		{
			return _authData.state;
		}
	
		private void OnAuthFinish(string result)
		{
			// Ends the login with Failed whatever the result string holds.
			_loginDone = true;
			_resultCode = GarnorexAuthResultCode.Failed;
		}
	
		private void OnCheckToken(string isValid)
		{
			if (isValid == "true")
			{

			}
			else if (isValid == "false")
			{
			}
		}
		private void OnRefreshToken(string isValid)
		{
			if (isValid == "true")
			{

			}
			else if (isValid == "false")
			{

			}
	
			_refreshTokenDone = true;
		}
		private void OnLoginFinish(string isSuccess)
		{
			_loginDone = true;
			_resultCode = GarnorexAuthResultCode.Failed;
		}
	
		private void OnCloseMenu(string msg)
		{
			_closeMenu = true;
		}
	
		private void OnOtherEvent(string info)
		{
			// Only this exact string ends the login, with ErrorNetworkOfficialSite; any other
			// value is ignored.
			if (info == "WebSiteOpened:official")
			{
				_loginDone = true;
				_resultCode = GarnorexAuthResultCode.ErrorNetworkOfficialSite;
			}
		}
		private void OnRegisterAccount(string isSuccess)
		{
			if (isSuccess == "true")
			{
			}
			else if (isSuccess == "false")
			{
			}
		}
		private void OnResetPassword(string isSuccess)
		{
			if (isSuccess == "true")
			{
			}
			else if (isSuccess == "false")
			{
			}
		}
		private void OnChangeMail(string isSuccess)
		{
			if (isSuccess == "true")
			{
			}
			else if (isSuccess == "false")
			{
			}
		}
	
		void Update()
		{
			// Action states run their method once per frame, while wait states do nothing and are
			// left only from a request callback.
			switch (_state)
			{
			case StateId.CheckMaintenance:
				StateCheckMaintenance();
				break;
			case StateId.CheckGarnorexUUID:
				StateCheckGarnorexUUID();
				break;
			case StateId.WaitGetGarnorexUUID:
				break;
			case StateId.CheckGarnorexToken:
				StateCheckGarnorexToken();
				break;
			case StateId.WaitCheckGarnorexToken:
				break;
			case StateId.GetGarnorexToken:
				StateGetGarnorexToken();
				break;
			case StateId.WaitGetGarnorexToken:
				break;
			case StateId.CheckGarnorexId:
				StateCheckGarnorexId();
				break;
			case StateId.WaitGetGarnorexId:
				break;
			case StateId.Login:
				StateLogin();
				break;
			}
		}
	
		private void StateCheckMaintenance()
		{
			if (!_ignoreMainteCheck)
			{
	
			}
			// Always moves on to CheckGarnorexUUID, whether or not _ignoreMainteCheck is set.
			_state = StateId.CheckGarnorexUUID;
		}
	
		private void StateCheckGarnorexUUID()
		{
			// Loading first gives a fresh record whose uuid is the SDK user id, so the create
			// request below runs only when that id is empty.
			LoadAuthList();
	
			if (string.IsNullOrEmpty(_authData.uuid))
			{
				string connectUrlPath;
				if (_authData.platform == "ios")
				{
					connectUrlPath = "/iphone/auth_create";
				}
				else if (_authData.platform == "android")
				{
					connectUrlPath = "/iphone/auth_create";
				}
				else
				{
					connectUrlPath = string.Empty;
				}
				// A failed request ends the login with ErrorNetwork and an empty body ends it with
				// ErrorCreate. A non-empty body becomes the uuid and moves on to
				// CheckGarnorexToken.
				new UrlConnection(UrlConnectionType.Url, AuthServer + connectUrlPath)
				  {
					  didFailWithError = (UrlConnection resultConnection) =>
					  {
						  _loginDone = true;
						  _resultCode = GarnorexAuthResultCode.ErrorNetwork;
					  },
					  connectionDidFinishLoading = (UrlConnection resultConnection) =>
					  {
						  _authData.uuid = resultConnection.GetText();
						  if (string.IsNullOrEmpty(_authData.uuid))
						  {
							  _loginDone = true;
							  _resultCode = GarnorexAuthResultCode.ErrorCreate;
						  }
						  else
						  {
							  if (_authData.platform == "ios")
							  {
							  }
							  _state = StateId.CheckGarnorexToken;
						  }
					  },
				  }.Start();
				  // Set right after Start so that Update idles while the request is outstanding.
				  _state = StateId.WaitGetGarnorexUUID;
			}
			else
			{
				_state = StateId.CheckGarnorexToken;
			}
		}
	
		private void StateCheckGarnorexToken()
		{
			if (string.IsNullOrEmpty(_authData.garnorexToken))
			{
				// With no stored token there is nothing to check, so the machine goes straight to
				// fetching one.
				_state = StateId.GetGarnorexToken;
			}
			else
			{
				string connectUrlPath;
				if (_authData.platform == "ios")
				{
					connectUrlPath = "/iphone/auth_check?at=";
				}
				else if (_authData.platform == "android")
				{
					connectUrlPath = "/iphone/auth_check?at=";
				}
				else
				{
					connectUrlPath = string.Empty;
				}
	
				// The token is appended to the query. Only the exact body "true" accepts it and
				// moves on to CheckGarnorexId; any other body fetches a new token instead.
				new UrlConnection(UrlConnectionType.Url, AuthServer + connectUrlPath +  _authData.garnorexToken)
				{
					didFailWithError = (UrlConnection resultConnection) =>
					{
						_loginDone = true;
						_resultCode = GarnorexAuthResultCode.ErrorNetwork;
					},
					connectionDidFinishLoading = (UrlConnection resultConnection) =>
					{
						string result = resultConnection.GetText();
						if (result == "true")
						{
							_state = StateId.CheckGarnorexId;
						}
						else
						{
							_state = StateId.GetGarnorexToken;
						}
					},
				}.Start();
				_state = StateId.WaitCheckGarnorexToken;
			}
		}
	
		private void StateGetGarnorexToken()
		{
			string connectUrlPath;
	
			// The request sends the uuid as gid and its hex SHA-1 digest from GetSDKIdHash as
			// hash.
			string[] gidHash = GetSDKIdHash(_authData.uuid);
			connectUrlPath = string.Format("/getAuth?gid={0}&hash={1}", gidHash[0], gidHash[1]);
	
			new UrlConnection(UrlConnectionType.Url, AuthServer + connectUrlPath)
				{
					didFailWithError = (UrlConnection resultConnection) =>
					{
						_loginDone = true;
						_resultCode = GarnorexAuthResultCode.ErrorNetwork;
					},
					connectionDidFinishLoading = (UrlConnection resultConnection) =>
					{
						// An empty body ends the login with ErrorGarnorexToken; otherwise the
						// token is kept for the id request that follows.
						_authData.garnorexToken = resultConnection.GetText();
						if (string.IsNullOrEmpty(_authData.garnorexToken))
						{
							_loginDone = true;
							_resultCode = GarnorexAuthResultCode.ErrorGarnorexToken;
						}
						else
						{
							_state = StateId.CheckGarnorexId;
						}
					},
				}.Start();
			_state = StateId.WaitGetGarnorexToken;
		}
	
		/// <summary>
		/// Computes SHA-1 over the UTF-8 bytes of the id followed by the secret. Returns the id at
		/// index 0 and the 20-byte digest at index 1 as 40 lowercase hex characters.
		/// </summary>
		public string[] GetSDKIdHash(string sdkid)
		{
			string secret = "YOUR_AUTH_SECRET";
	
			string[] ret = new string[2];
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
	
			byte[] bytes = Encoding.UTF8.GetBytes(sdkid + secret);
	
			byte[] data = sha1.ComputeHash(bytes);
	
			sha1.Clear();
			sha1.Dispose();
	
			string encodeData = Encode(data);
	
			ret[0] = sdkid;
			ret[1] = encodeData;
	
			return ret;
		}
		public static string Encode(byte[] data)
		{
			StringBuilder sb = new StringBuilder(data.Length * 2);
			for (int i=0; i<data.Length; ++i) {
				// Each byte becomes two lowercase hex digits, and PadLeft keeps the leading zero,
				// so 0x0A gives "0a", not "a".
				sb.Append((data[i] & 0xFF).ToString("x").PadLeft(2, '0'));
			}
			return sb.ToString();
		}
	
		private void StateCheckGarnorexId()
		{
			// A record that already has an id skips the request and goes straight to Login.
			if (string.IsNullOrEmpty(_authData.garnorexId))
			{
				string connectUrlPath;
				if (_authData.platform == "ios")
				{
					connectUrlPath = "/iphone/getAsoid?at=";
				}
				else if (_authData.platform == "android")
				{
					connectUrlPath = "/iphone/getAsoid?at=";
				}
				else
				{
					connectUrlPath = string.Empty;
				}
	
				new UrlConnection(UrlConnectionType.Url, AuthServer + connectUrlPath + _authData.garnorexToken)
				{
					didFailWithError = (UrlConnection resultConnection) =>
					{
						_loginDone = true;
						_resultCode = GarnorexAuthResultCode.ErrorNetwork;
					},
					connectionDidFinishLoading = (UrlConnection resultConnection) =>
  {
      _authData.garnorexId = resultConnection.GetText();
      if (string.IsNullOrEmpty(_authData.garnorexId))
      {
          _loginDone = true;
          _resultCode = GarnorexAuthResultCode.ErrorGarnorexId;
      }
      else
      {
          // The old entry for this uuid is removed before the current record is inserted at index
          // 0, so the list holds one entry per uuid with the newest first.
          RemoveAuth(_authData.uuid);
          _authList.Insert(0, _authData);
          _state = StateId.Login;
      }
  },
				}.Start();
				_state = StateId.WaitCheckGarnorexToken;
			}
			else
			{
				_state = StateId.Login;
			}
		}
	
		private void StateLogin()
		{
			// Saving comes before _loginDone is set, so a caller that sees success finds the list
			// already stored.
			SaveAuthList();
	
			_loginDone = true;
			_resultCode = GarnorexAuthResultCode.Success;
			// Returning to Null stops Update from running this state on the next frame, so the
			// save and the tracking event happen once per login.
			_state = StateId.Null;
	
			TrackingTool.GetInstance().AuthEvent(_authData.garnorexId, "garnorex");
		}
	
		private void LoadAuthList()
		{
			// Each call starts from a new record and an empty list. Platform and state get fixed
			// values, and the uuid is the SDK user id.
			_authData = new AuthData();
			_authList.Clear();

		
			_authData.platform = "android";
			_authData.state = "Mobile";
			_authData.uuid = QuasaVan.XYAuth.GetInst().GetSDKUserId();
		}
	
		private void SaveAuthList()
		{
			List<object> listAuths = new List<object>();
			for (int i = 0; i < _authList.Count; ++i)
			{
				AuthData auth = _authList[i];
				listAuths.Add(SerializeAuth(auth));
			}
			string json = JsonEncoder.Encode(listAuths);
			// The whole list is stored as one JSON string under a fixed PlayerPrefs key, replacing
			// any earlier value.
			PlayerPrefs.SetString("uiwZnhsiwPtwSFpt", json);
		}
		private AuthData GetAuth(string uuid)
		{
			// Linear search that returns the first record with a matching uuid, or null when none
			// matches.
			for (int i = 0; i < _authList.Count; ++i)
			{
				AuthData auth = _authList[i];
				if (auth.uuid == uuid)
				{
					return auth;
				}
			}
			return null;
		}
	
		private void RemoveAuth(string uuid)
		{
			for (int i = 0; i < _authList.Count; ++i)
			{
				AuthData auth = _authList[i];
				if (auth.uuid == uuid)
				{
					// Only the first match is removed; because inserts go through this method, the
					// list never holds two entries for one uuid.
					_authList.RemoveAt(i);
					break;
				}
			}
		}
	
		private static Dictionary<string, object> SerializeAuth(AuthData auth)
		{
			// These key names must match the ones DeserializeAuth reads, so renaming a key on one
			// side alone breaks reading stored records.
			Dictionary<string, object> jsonObject = new Dictionary<string, object>();
			jsonObject.Add("uuid", auth.uuid);
			jsonObject.Add("garnorex_token", auth.garnorexToken);
			jsonObject.Add("garnorex_id", auth.garnorexId);
			jsonObject.Add("platform", auth.platform);
			jsonObject.Add("state", auth.state);
			return jsonObject;
		}
	
		private static AuthData DeserializeAuth(Dictionary<string, object> jsonObject)
		{
			AuthData auth = new AuthData();
			auth.uuid = jsonObject.GetString("uuid");
			auth.garnorexToken = jsonObject.GetString("garnorex_token");
			auth.garnorexId = jsonObject.GetString("garnorex_id");
			auth.platform = jsonObject.GetString("platform");
			auth.state = jsonObject.GetString("state");
			return auth;
		}
	}
}
