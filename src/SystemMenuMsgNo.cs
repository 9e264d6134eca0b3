namespace Briletro
{
	//作成日:2013/7/1
	/// <summary>
	/// SYSTEM_MENUメッセージ番号(IS(04:システムメニュー関連))
	/// </summary>
	public static class SystemMenuMsgNo
	{
		/// <summary> ルートメニュータイトル(MSG_SEQ:01) </summary>
		public const int SYSTEM_MENU_MSG_ROOT_TITLE = 1;
		/// <summary> ステータス(MSG_SEQ:02) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_STATUS = 2;
		/// <summary> スキル(MSG_SEQ:03) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_SKILL = 3;
		/// <summary> 仲間呼び出し(MSG_SEQ:04) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PARTNER_MENU = 4;
		/// <summary> アイテム(MSG_SEQ:05) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_ITEM = 5;
		/// <summary> ソロモード(MSG_SEQ:06) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_SOLOMODE = 6;
		/// <summary> マルチモード(MSG_SEQ:07) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_MULTIMODE = 7;
		/// <summary> 絆モード(MSG_SEQ:08) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_BONDMODE = 8;
		/// <summary> フレンド(MSG_SEQ:09) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_FRIEND = 9;
		/// <summary> 絆メニュータイトル(MSG_SEQ:101) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_BOND_TITLE = 101;
		/// <summary> 設定(MSG_SEQ:102) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_CONFIG = 102;
		/// <summary> スクリーンショット(MSG_SEQ:103) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_SCREENSHOT = 103;
		/// <summary> ショップ(MSG_SEQ:104) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_SHOP = 104;
		/// <summary> ツール(MSG_SEQ:105) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_MANUAL = 105;
		/// <summary> ⇒TITLE(MSG_SEQ:106) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_LOGOUT = 106;
		/// <summary> 操作キャラクター変更(MSG_SEQ:107) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_CHANGE_CONTROLLING_CHARACTER = 107;
		/// <summary> ⇒プレイモード変更(MSG_SEQ:108) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_CHANGE_PLAY_MODE = 108;
		/// <summary> ⇒TITLE(MSG_SEQ:109) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_LOGOUT_2 = 109;
		/// <summary> 放送(MSG_SEQ:110) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_LIVE_STREAMING = 110;
		/// <summary> 仲間メニュータイトル(MSG_SEQ:201) </summary>
		public const int SYSTEM_MENU_MSG_PARTNER_TITLE = 201;
		/// <summary> プレゼントBOX(MSG_SEQ:202) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PRESENT = 202;
		/// <summary> ビルドアップ(MSG_SEQ:203) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PARTNER_BUILD_UP = 203;
		/// <summary> アイテム合成(MSG_SEQ:204) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_ITEM_SYNTHESIS = 204;
		/// <summary> クエスト(MSG_SEQ:205) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_QUEST = 205;
		/// <summary> 実績(MSG_SEQ:206) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_ACHIEVE = 206;
		/// <summary> プレゼントボックス(MSG_SEQ:207) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PRESENT_BOX = 207;
		/// <summary> マニュアルタイトル(MSG_SEQ:208) </summary>
		public const int SYSTEM_MENU_MSG_MANUAL_TITLE = 208;
		/// <summary> インフォメーション(MSG_SEQ:209) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_INFORMATION = 209;
		/// <summary> 操作説明(MSG_SEQ:210) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_MANUAL_2 = 210;
		/// <summary> ワールドマップ(MSG_SEQ:211) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_WORLD_MAP = 211;
		/// <summary> 利用規約(MSG_SEQ:212) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_USER_POLICY = 212;
		/// <summary> プライバシーポリシー(MSG_SEQ:213) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PRIVACY_POLICY = 213;
		/// <summary> お問い合わせ(MSG_SEQ:214) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_CONTACT = 214;
		/// <summary> FAQ(MSG_SEQ:215) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_FAQ = 215;
		/// <summary> VR表示(MSG_SEQ:216) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_VR = 216;
		/// <summary> アルバム(MSG_SEQ:217) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_ALBUM = 217;
		/// <summary> ゲーム評価(MSG_SEQ:218) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_ENQUETE = 218;
		/// <summary> レイドボスの結果/済(MSG_SEQ:219) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_RAID_REWARD_TITLE = 219;
		/// <summary> ビルドアップ(MSG_SEQ:220) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PARTNER_BUILD_UP_2 = 220;
		/// <summary> 鍛冶メニュータイトル(MSG_SEQ:221) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_BLACKSMITH_TITLE = 221;
		/// <summary> サブメニュー(その他)以下(MSG_SEQ:222) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_SUB_MENU_OTHER = 222;
		/// <summary> パーティー一覧(MSG_SEQ:223) </summary>
		public const int SYSTEM_MENU_MSG_SIDE_MENU_PARTY_TITLE = 223;
		/// <summary> ログアウト確認のタイトル(MSG_SEQ:1001) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_LOGOUT_TITLE = 1001;
		/// <summary> ログアウト確認のメッセージ(MSG_SEQ:1002) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_LOGOUT_MSG = 1002;
		/// <summary> ソロモードに変更するのタイトル(MSG_SEQ:1003) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_SOLOMODE = 1003;
		/// <summary> マルチモードに変更するのタイトル(MSG_SEQ:1004) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_MULTIMODE = 1004;
		/// <summary> 絆モードに変更するのタイトル(MSG_SEQ:1005) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_BONDMODE = 1005;
		/// <summary> 操作キャラクター変更確認のタイトル(MSG_SEQ:1006) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CONTROLLING_CHARACTER_TITLE = 1006;
		/// <summary> 操作キャラクター変更確認のメッセージ_絆フレーム(MSG_SEQ:1007) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CONTROLLING_CHARACTER_MSG = 1007;
		/// <summary> 現在ソロモードテキスト_絆フレーム(MSG_SEQ:1008) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CHANGE_PLAY_MODE_CURRENT_SOLOMODE = 1008;
		/// <summary> 現在マルチモードテキスト_絆フレーム(MSG_SEQ:1009) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CHANGE_PLAY_MODE_CURRENT_MULTIMODE = 1009;
		/// <summary> 現在絆モードテキスト_絆フレーム(MSG_SEQ:1010) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CHANGE_PLAY_MODE_CURRENT_BONDMODE = 1010;
		/// <summary> 現在ユーザーテキスト_絆フレーム(MSG_SEQ:1011) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CHANGE_PLAY_MODE_CURRENT_USERMODE = 1011;
		/// <summary> タイトルのメッセージ(MSG_SEQ:1012) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_RETURN_TITLE_MSG = 1012;
		/// <summary> インフォメーション(MSG_SEQ:2209) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_INFORMATION_TITLE = 2209;
		/// <summary> 操作説明(Web)_firebaseAnalytics設定値(MSG_SEQ:2210) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_MANUAL_2_TITLE = 2210;
		/// <summary> 利用規約(MSG_SEQ:2212) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_USER_POLICY_TITLE = 2212;
		/// <summary> プライバシーポリシー(MSG_SEQ:2213) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_PRIVACY_POLICY_TITLE = 2213;
		/// <summary> お問い合わせ(MSG_SEQ:2214) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_CONTACT_TITLE = 2214;
		/// <summary> FAQ(MSG_SEQ:2215) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_FAQ_TITLE = 2215;
		/// <summary> ゲーム評価(MSG_SEQ:2216) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_ENQUETE_TITLE = 2216;
		/// <summary> MIRRATIVの報告(MSG_SEQ:3001) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_MIRRATIV_TITLE = 3001;
		/// <summary> MIRRATIVの報告_メッセージ(MSG_SEQ:3002) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_MIRRATIV_MSG = 3002;
		/// <summary> MIRRATIV視聴(MSG_SEQ:3003) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_MIRRATIV_WATCH = 3003;
		/// <summary> MIRRATIV放送(MSG_SEQ:3004) </summary>
		public const int SYSTEM_MENU_MSG_ALERT_MIRRATIV_STREAM = 3004;
	}
}

namespace Briletro
{
	/// <summary>
	/// タグ名の定義.
	/// </summary>
	public static class TagName
	{
		/// <summary>
		/// タグ名.
		/// </summary>
		public const string Untagged = "Untagged";

		/// <summary>
		/// タグ名.
		/// </summary>
		public const string MainCamera = "MainCamera";
	}
}
