/*
 * Numeric keys for platform configuration entries such as versions, URLs, maintenance switches and
 * languages. Game server hosts take a range of keys rather than a single key. The store review
 * keys sit apart from the rest, starting at 1001.
 */
namespace Briletro
{
	public static class PlatFormConfigNo
	{
		public const int LATEST_APP_VERSION = 1;
		public const int REVIEW_APP_VERSION = 2;
		public const int OFFICIAL_SITE_URL = 3;
		public const int STORE_URL = 4;
		public const int IS_GAME_MAINTENANCE = 5;
		public const int IS_WEB_MAINTENANCE = 6;
		public const int INFORMATION_URL = 7;
		public const int TERMS_URL = 8;
		public const int HELP_URL = 9;
		public const int PRIVACY_POLICY_URL = 10;
		public const int CONTACT_URL = 11;
		public const int AUTH_QUESTION_URL = 12;
		public const int WEB_SHOP_URL = 13;
		public const int LATEST_NETWORK_VERSION = 14;
		public const int REVIEW_NETWORK_VERSION = 15;
		public const int QUESTION_URL = 16;
		public const int SPECIFIED_COMMERCIAL_TRANSACTIONS_URL = 17;
		public const int TERMS_VERSION = 18;

		public const int WEBVIEW_URL = 19;
		public const int NETWORK_PROTOCOL = 20;
		public const int RANKING_SERVER_URL = 21;
		public const int CLIENTLOG_SERVER_URL = 22;
		public const int WEB_SHOP_LANGUAGE = 23;
		public const int GAME_SERVER_LANGUAGE = 24;
		public const int GAME_LANGUAGE = 25;
		
		/// <summary>
		/// Game server hosts use every key from START to END, so MAX works out to 110 - 101 + 1 =
		/// 10 slots. A loop from START to START + MAX - 1 reads each host key.
		/// </summary>
		public const int GAME_SERVER_HOST_START = 101;
		public const int GAME_SERVER_HOST_END = 110;
		public const int GAME_SERVER_HOST_MAX = GAME_SERVER_HOST_END - GAME_SERVER_HOST_START + 1;
		
		/// <summary>
		/// START and END are both 151, so the same formula makes REVIEW_GAME_SERVER_HOST_MAX equal
		/// to 1 and gives a single review host key.
		/// </summary>
		public const int REVIEW_GAME_SERVER_HOST_START = 151;
		public const int REVIEW_GAME_SERVER_HOST_END = 151;
		public const int REVIEW_GAME_SERVER_HOST_MAX = REVIEW_GAME_SERVER_HOST_END - REVIEW_GAME_SERVER_HOST_START + 1;

		/// <summary>
		/// The latest asset URL is key 201, while the review asset URL sits ten above it at 211.
		/// </summary>
		public const int LATEST_ASSET_SERVER_URL = 201;
		
		public const int REVIEW_ASSET_SERVER_URL = 211;
		/// <summary>
		/// The store review entries take their own block from 1001, well clear of the host ranges,
		/// which stop at 151.
		/// </summary>
		public const int STORE_REVIEW_URL = 1001;
		public const int STORE_REVIEW_REWARD_ID = 1002;
		public const int STORE_REVIEW_VERSION = 1003;
	}
}
