/*
 * Wraps a GarnorexAuthObject component in a plain class that the rest of the game calls to run and
 * query login. Initialize must run first. It attaches the component to the entry point's
 * GameObject and passes it the language and URL settings. Every other member except GetDate,
 * GetPlatform and GetAuthMethod forwards to that component, so it throws a NullReferenceException
 * if called before Initialize or after Terminate. Login is asynchronous, so callers poll
 * IsLoginDone and then read the result code, id and token.
 */
using System;

using UnityEngine;

namespace Briletro
{
	public class Authenticate
	{
		private GarnorexAuthObject _garnorexAuth;
		public string gameServerAuthId = string.Empty;
	
		public void Initialize(GameConfigData gameConfigData, Language lang)
		{
			GameObject gameObject = Hardware.GetEntryPoint().gameObject;
			// The component is added to a GameObject rather than created with new, so Unity calls
			// its Update every frame, and that loop drives the login state machine.
			_garnorexAuth = gameObject.AddComponent<GarnorexAuthObject>();
	
			string langCode = GetLangCode(lang);
			_garnorexAuth.Initialize(langCode, gameConfigData.GetAuthQuestionUrl());
			_garnorexAuth.SetOfficialSiteUrl(gameConfigData.GetOfficialUrl());
			_garnorexAuth.SetContactSiteUrl(gameConfigData.GetContactUrl());
		}
	
		public bool IsReady()
		{
			// True only between Initialize and Terminate.
			return _garnorexAuth != null ? _garnorexAuth != null : false;
		}
	
		public void Terminate()
		{
			if (_garnorexAuth != null)
			{
				// Destroy removes only the component and leaves the entry point GameObject in
				// place; clearing the field makes a second Terminate do nothing.
				GameObject.Destroy(_garnorexAuth);
				_garnorexAuth = null;
			}
		}
	
		public void Login()
		{
			// The component's login state machine starts only from this callback, after the auth
			// UI finishes, so IsLoginDone stays false until then.
			XYAuthUIController.StartXYAuthUI(GameMain.Instance.CanvasCamera, delegate (bool success) 
			{
				_garnorexAuth.Login();
			});
		}
	
		public bool IsLoginDone()
		{
			// Both must hold: the component has finished and the SDK user id is non-empty, so a
			// finished login with no SDK id keeps reporting not done.
			return _garnorexAuth.IsLoginDone() && string.IsNullOrEmpty(QuasaVan.XYAuth.GetInst().GetSDKUserId()) == false;
		}
	
		public GarnorexAuthResultCode GetAuthResultCode()
		{
			return _garnorexAuth.GetResultCode();
		}
	
		public string GetAuthId()
		{
			return _garnorexAuth.GetGarnorexId();
		}
	
		public string GetAuthToken()
		{
			return _garnorexAuth.GetGarnorexToken();
		}
	
		public AuthMethod GetAuthMethod()
		{
			return AuthMethod.GarnorexAuthAndroid;
		}

		public void CheckToken()
		{
			_garnorexAuth.CheckToken();
		}

		public void RefreshToken()
		{
			_garnorexAuth.RefreshToken();
		}
	
		public bool IsRefreshTokenDone()
		{
			return _garnorexAuth.IsRefreshTokenDone();
		}
	
		public DateTime GetDate()
		{
			return System.DateTime.UtcNow;
		}
	
		public void ShowGarnorexAccountMenu()
		{
			_garnorexAuth.ShowGarnorexAccountMenu();
		}
	
		public bool IsCloseGarnorexAccountMenu()
		{
			return _garnorexAuth.IsCloseGarnorexAccountMenu();
		}
	
		/// <summary>
		/// Master and None both map to GarnorexAuthOrigin.None; only the two mobile types get their
		/// own origin.
		/// </summary>
		public GarnorexAuthOrigin GetGarnorexAuthOrigin()
		{
			GarnorexAuthType type = GetGarnorexAuthType();
			if (type == GarnorexAuthType.Android)
			{
				return GarnorexAuthOrigin.Android;
			}
			else if (type == GarnorexAuthType.iOS)
			{
				return GarnorexAuthOrigin.iOS;
			}
			else
			{
				return GarnorexAuthOrigin.None;
			}
		}

		public PlatformType GetPlatform()
		{
			return PlatformType.Android;
		}
	
		private GarnorexAuthType GetGarnorexAuthType()
		{
			// Comparisons are exact and case-sensitive, so a value such as "Android" falls through
			// to None.
			string authentication = _garnorexAuth.GetAuthenticationType();
			if (authentication == "android")
			{
				return GarnorexAuthType.Android;
			} 
			else if (authentication == "ios")
			{
				return GarnorexAuthType.iOS;
			}
			else if (authentication == "master")
			{
				return GarnorexAuthType.Master;
			}
			else
			{
				return GarnorexAuthType.None;
			}
		}
	
		private GarnorexAuthState GetGarnorexAuthState()
		{
			// As with the type, only these three exact strings are recognised and any other value
			// gives None.
			string authentication = _garnorexAuth.GetAuthenticationState();
			if (authentication == "Mobile")
			{
				return GarnorexAuthState.Mobile;
			}
			else if (authentication == "GarnorexAccount")
			{
				return GarnorexAuthState.GarnorexAccount;
			}
			else if (authentication == "Facebook")
			{
				return GarnorexAuthState.Facebook;
			}
			else
			{
				return GarnorexAuthState.None;
			}
		}
	
		private string GetLangCode(Language lang)
		{
			// Any language not listed here falls back to "en".
			switch (lang)
			{
			case Language.Japanese:          return "ja";
			case Language.English:           return "en";
			case Language.ChineseSimplified: return "zh-CN";
			case Language.Korean:            return "ko";
			case Language.ChineseTraditional:return "zh-TW";
			case Language.French:            return "fr";
			case Language.Spanish:           return "es";
			case Language.German:            return "de";
			case Language.Portuguese:        return "pt";
			case Language.Russian:			 return "ru";
			case Language.Indonesian:		 return "id";
			case Language.Thai:              return "th";
			default:                         return "en";
			}
		}
	}
}
