// The game's settings: server and web addresses, network versions, store review, app id.
// Read at construction from Resources "config/game_config" (a platform config table, see
// src/Resources/config/make_game_config.py), then overridden by the platform config the title
// downloads. A setting the file lacks keeps its default.
using UnityEngine;

namespace Briletro
{
	public class GameConfigData
	{
		/// <summary>
		/// These plain int constants can be passed to the int overload of IsNetworkVersionLater.
		/// </summary>
		public const int _VERSION_17 = 17;
		public const int _VERSION_25 = 25;

		public enum NetworkVersion
		{
			/// <summary>
			/// Briletro_2_0 is 9100, far above ClientNetworkVersion's 59, so
			/// IsNetworkVersionLater(Briletro_2_0) is false unless a config sets the version to
			/// 9100 or more.
			/// </summary>
			Briletro_2_0 = 9100
		}

		// Keys kept only in the local file, above the platform config's keys.
		public const int LOCAL_APP_ID = 9001;
		/// <summary>
		/// Keys 9001 to 9006 are looked up in the same table as the PlatFormConfigNo keys, so they
		/// must not collide with any platform key.
		/// </summary>
		public const int LOCAL_PLATFORM_CONFIG_URL = 9002;
		public const int LOCAL_ITEM_HELP_URL = 9003;
		public const int LOCAL_HOUSING_HELP_URL = 9004;
		public const int LOCAL_GROUP_BATTLE_HELP_URL = 9005;
		public const int LOCAL_AUTH_SERVER_URL = 9006;

		/// <summary>
		/// The newest network version this client speaks.
		/// </summary>
		private const int ClientNetworkVersion = 59;

		/// <summary>
		/// SetDefault gives every string field a non-null value; all are empty except the web-shop
		/// language.
		/// </summary>
		private string _appId;
		private string _platformConfigUrl;
		private string _assetBundleUrl;
		private string _officialUrl;
		private string _informationUrl;
		private string _termsUrl;
		private string _helpUrl;
		private string _privacyPolicyUrl;
		private string _contactUrl;
		private string _authQuestionUrl;
		private string _questionUrl;
		private string _webShopUrl;
		private string _webShopLanguage;
		private string _rankingServerUrl;
		private string _clientLogServerUrl;
		private string _itemHelpUrl;
		private string _housingHelpUrl;
		private string _groupBattleHelpUrl;
		private string _authServerUrl;
		private string _gameServerHost;
		private string _storeReviewUrl;
		private int _storeReviewRewardId;
		private int _storeReviewVersion;
		/// <summary>
		/// This field starts at ClientNetworkVersion and changes only when a config table carries
		/// LATEST_NETWORK_VERSION. Every version check reads it.
		/// </summary>
		private int _currentNetworkVersion;

		public GameConfigData()
		{
			// Defaults are set first so a key missing from the bundled file still has a value.
			// Reset is false because nothing has been read yet.
			SetDefault();
			var local = new MasterPlatformConfigData();
			// If the resource is missing or fails to load, the object keeps the defaults and
			// reports no error.
			if (local.Load(Resources.Load("config/game_config")))
			{
				InitWithConfig(local, false);
			}
		}

		private void SetDefault()
		{
			_appId = string.Empty;
			_platformConfigUrl = string.Empty;
			_assetBundleUrl = string.Empty;
			_officialUrl = string.Empty;
			_informationUrl = string.Empty;
			_termsUrl = string.Empty;
			_helpUrl = string.Empty;
			_privacyPolicyUrl = string.Empty;
			_contactUrl = string.Empty;
			_authQuestionUrl = string.Empty;
			_questionUrl = string.Empty;
			_webShopUrl = string.Empty;
			// This is the only non-empty default. Every other string starts empty, so checks such
			// as IsStoreReviewEnabled treat the feature as off.
			_webShopLanguage = "cn";
			_rankingServerUrl = string.Empty;
			_clientLogServerUrl = string.Empty;
			_itemHelpUrl = string.Empty;
			_housingHelpUrl = string.Empty;
			_groupBattleHelpUrl = string.Empty;
			_authServerUrl = string.Empty;
			_gameServerHost = string.Empty;
			_storeReviewUrl = string.Empty;
			_storeReviewRewardId = 0;
			_storeReviewVersion = 0;
			// Until a config says otherwise, the version in force equals the newest version the
			// client speaks.
			_currentNetworkVersion = ClientNetworkVersion;
		}

		/// <summary>
		/// Takes every setting the table holds; with reset, the others go back to their defaults
		/// first, otherwise they keep their values.
		/// </summary>
		public void InitWithConfig(MasterPlatformConfigData config, bool reset)
		{
			// Reset also clears the local-only keys such as the app id and the platform config
			// URL. A reset load therefore leaves them empty unless its table carries them too.
			if (reset)
			{
				SetDefault();
			}
			config.TryGetString(LOCAL_APP_ID, ref _appId);
			config.TryGetString(LOCAL_PLATFORM_CONFIG_URL, ref _platformConfigUrl);
			config.TryGetString(LOCAL_ITEM_HELP_URL, ref _itemHelpUrl);
			config.TryGetString(LOCAL_HOUSING_HELP_URL, ref _housingHelpUrl);
			config.TryGetString(LOCAL_GROUP_BATTLE_HELP_URL, ref _groupBattleHelpUrl);
			config.TryGetString(LOCAL_AUTH_SERVER_URL, ref _authServerUrl);
			config.TryGetString(PlatFormConfigNo.GAME_SERVER_HOST_START, ref _gameServerHost);
			config.TryGetString(PlatFormConfigNo.LATEST_ASSET_SERVER_URL, ref _assetBundleUrl);
			config.TryGetString(PlatFormConfigNo.OFFICIAL_SITE_URL, ref _officialUrl);
			config.TryGetString(PlatFormConfigNo.INFORMATION_URL, ref _informationUrl);
			config.TryGetString(PlatFormConfigNo.TERMS_URL, ref _termsUrl);
			config.TryGetString(PlatFormConfigNo.HELP_URL, ref _helpUrl);
			config.TryGetString(PlatFormConfigNo.PRIVACY_POLICY_URL, ref _privacyPolicyUrl);
			config.TryGetString(PlatFormConfigNo.CONTACT_URL, ref _contactUrl);
			config.TryGetString(PlatFormConfigNo.AUTH_QUESTION_URL, ref _authQuestionUrl);
			config.TryGetString(PlatFormConfigNo.QUESTION_URL, ref _questionUrl);
			config.TryGetString(PlatFormConfigNo.WEB_SHOP_URL, ref _webShopUrl);
			config.TryGetString(PlatFormConfigNo.WEB_SHOP_LANGUAGE, ref _webShopLanguage);
			config.TryGetString(PlatFormConfigNo.RANKING_SERVER_URL, ref _rankingServerUrl);
			config.TryGetString(PlatFormConfigNo.CLIENTLOG_SERVER_URL, ref _clientLogServerUrl);
			config.TryGetString(PlatFormConfigNo.STORE_REVIEW_URL, ref _storeReviewUrl);
			config.TryGetInt(PlatFormConfigNo.STORE_REVIEW_REWARD_ID, ref _storeReviewRewardId);
			config.TryGetInt(PlatFormConfigNo.STORE_REVIEW_VERSION, ref _storeReviewVersion);
			// Nothing clamps this value, so a table can move the version in force below
			// ClientNetworkVersion as well as above it.
			config.TryGetInt(PlatFormConfigNo.LATEST_NETWORK_VERSION, ref _currentNetworkVersion);
		}

		public string GetAppId() { return _appId; }

		public string GetPlatformConfigUrl(SaveData saveData, Language language)
		{
			// Appends the language's LanguagePath entry, indexed by the enum's int value, as the
			// lang query. With an empty base URL the result is only the query string.
			return _platformConfigUrl + "?lang=" + SaveData.LanguagePath[(int)language];
		}

		public string GetAssetBundleUrl() { return _assetBundleUrl; }
		public string GetOfficialUrl() { return _officialUrl; }
		public string GetInformationUrl() { return _informationUrl; }
		public string GetContactUrl() { return _contactUrl; }
		public string GetAuthQuestionUrl() { return _authQuestionUrl; }
		public string GetInGameHelpUrl() { return _helpUrl; }
		public string GetInGameTermsUrl() { return _termsUrl; }
		public string GetInGamePrivacyPolicyUrl() { return _privacyPolicyUrl; }
		/// <summary>
		/// This returns the same _contactUrl as GetContactUrl.
		/// </summary>
		public string GetInGameContactUrl() { return _contactUrl; }
		public string GetInGameQuestionUrl() { return _questionUrl; }
		public string GetWebShopURL() { return _webShopUrl; }
		public string GetWebShopLanguage() { return _webShopLanguage; }
		public string GetRankingServerUrl() { return _rankingServerUrl; }
		public string GetClientLogServerUrl() { return _clientLogServerUrl; }
		public string GetHousingHelpURL() { return _housingHelpUrl; }
		public string GetGroupBattleHelpURL() { return _groupBattleHelpUrl; }
		public string GetAuthServerUrl() { return _authServerUrl; }
		// "host:port" of the game server (the first host slot)
		public string GetGameServerHost() { return _gameServerHost; }

		public string GetItemHelpURL(int itemId, string languageName)
		{
			// Builds the query by plain concatenation: item 120 with language "en" gives the base
			// followed by "?item_id=120&lang=en". languageName is inserted as given.
			return _itemHelpUrl + "?item_id=" + itemId + "&lang=" + languageName;
		}

		/// <summary>
		/// Store review counts as enabled exactly when a config supplied a non-empty review URL.
		/// The reward id and version are not consulted.
		/// </summary>
		public bool IsStoreReviewEnabled() { return !string.IsNullOrEmpty(_storeReviewUrl); }
		public string GetStoreReviewUrl() { return _storeReviewUrl; }
		public int GetStoreReviewRewardId() { return _storeReviewRewardId; }
		public int GetStoreReviewVersion() { return _storeReviewVersion; }

		/// <summary>
		/// The client constant never changes at run time, while GetCurrentNetworkVersion reflects
		/// whatever the last config set.
		/// </summary>
		public int GetClientNetworkVersion() { return ClientNetworkVersion; }
		public int GetCurrentNetworkVersion() { return _currentNetworkVersion; }

		/// <summary>
		/// True when the network version in force is the given one or newer.
		/// </summary>
		public bool IsNetworkVersionLater(int version)
		{
			// The comparison is inclusive: with the version in force at 59,
			// IsNetworkVersionLater(59) is true and IsNetworkVersionLater(60) is false.
			return _currentNetworkVersion >= version;
		}

		public bool IsNetworkVersionLater(NetworkVersion version)
		{
			return IsNetworkVersionLater((int)version);
		}
	}
}
