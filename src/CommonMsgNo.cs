/*
 * Defines integer message numbers, grouped by where they are shown: keyboard keys (1–3), numeric
 * input (31–35), popups (51–53), alert buttons and warnings (101–151), title-screen commands and
 * alerts (1001–1027) and communication-error dialogs (10000–10010). Every member is a public const
 * int, so each value is compiled into the code that reads it. After a number changes, any
 * separately built code that references it must be rebuilt to see the new value. The class holds
 * no state and has no methods.
 */
namespace Briletro
{
    /// <summary>
    /// 表示メッセージに関連するクラス
    /// </summary>
    public static class CommonMsgNo
    {
		//=============================================================
		// キーボード
		//=============================================================
		public const int COMMON_MSG_KEYBOARD_DONE = 1;			// COMMON_MSG_KEYBOARD_DONE
		/// <summary>
		/// Numbers in a group run consecutively from the group's base, so a new entry takes the
		/// next free number in that group's range. The compiler does not reject two constants with
		/// the same value, so a clash would pass silently.
		/// </summary>
		public const int COMMON_MSG_KEYBOARD_SEND = 2;			// COMMON_MSG_KEYBOARD_SEND
		public const int COMMON_MSG_KEYBOARD_EXCHANGE = 3;		// COMMON_MSG_KEYBOARD_EXCHANGE
		
		//=============================================================
		// 数値入力
		//=============================================================
		public const int COMMON_MSG_INPUT_NUMBER_OVER = 31;			// COMMON_MSG_INPUT_NUMBER_OVER
		public const int COMMON_MSG_INPUT_NUMBER_DELETE = 32;			// COMMON_MSG_INPUT_NUMBER_DELETE
		public const int COMMON_MSG_INPUT_NUMBER_DECISION = 33;		// COMMON_MSG_INPUT_NUMBER_DECISION
		public const int COMMON_MSG_INPUT_NUMBER_MAX = 34;		// COMMON_MSG_INPUT_NUMBER_MAX
		public const int COMMON_MSG_INPUT_NUMBER_AUTO = 35;		// COMMON_MSG_INPUT_NUMBER_AUTO
		
		//=============================================================
		// ポップアップメッセージ
		//=============================================================
		public const int COMMON_MSG_TIPS_TITLE = 51;			// COMMON_MSG_TIPS_TITLE
		public const int COMMON_MSG_DOWNLOADING = 52;			// COMMON_MSG_DOWNLOADING
		public const int COMMON_MSG_LOADING_ITEM_NEXT = 53;			// COMMON_MSG_LOADING_ITEM_NEXT

		//=============================================================
		// アラート用メッセージ
		//=============================================================
		public const int COMMON_MSG_ALERT_OK = 101;		// ＯＫ
		public const int COMMON_MSG_ALERT_YES = 102;		// はい
		public const int COMMON_MSG_ALERT_NO = 103;		// いいえ
		/// <summary>
		/// Yes and No are aliases, not new numbers: they evaluate to 102 and 103. Code comparing
		/// against Yes matches COMMON_MSG_ALERT_YES, and renumbering the alert constant moves the
		/// alias with it.
		/// </summary>
		public const int Yes = COMMON_MSG_ALERT_YES;
		public const int No = COMMON_MSG_ALERT_NO;
		public const int COMMON_MSG_ALERT_ENTER = 104;		// 登録する
		public const int COMMON_MSG_ALERT_CANCEL = 105;		// キャンセル
		public const int COMMON_MSG_CLOSE = 106;		// 閉じる
		public const int COMMON_MSG_ALERT_APPLICATION_EXIT = 107;		// ゲームを終了する

		/// <summary>
		/// The NG word warning sits at 151, apart from the 101–107 button block, so button entries
		/// 108–150 can be added without moving it.
		/// </summary>
		public const int COMMON_MSG_ALERT_NG_WORD = 151;		// NGワードが含まれています

		//=============================================================
		// タイトル画面用コマンドで使用
		//=============================================================
		public const int TITLE_MSG_INFORMATION = 1001;		// お知らせ
		public const int TITLE_MSG_APPLICATION_VERSION = 1002;		// バージョン
		public const int TITLE_MSG_COPY_RIGHT = 1003;		// ライセンス
		public const int TITLE_MSG_CACHE_CLEAR = 1004;		// キャッシュデータ削除
		public const int TITLE_MSG_CONTACT_US = 1005;		// お問い合わせ
		public const int TITLE_MSG_DELETE_CHARACTER = 1006;		// キャラクター削除
		public const int TITLE_MSG_PRIVACY_POLICY = 1007;		// プライバシーポリシー
		public const int TITLE_MSG_MIGRATION = 1008;		// アカウント引き継ぎ

		/// <summary>
		/// Terms-of-use entries continue the title numbering at 1009, after the menu commands
		/// 1001–1008, rather than starting a new range.
		/// </summary>
		public const int TITLE_MSG_TERMS = 1009;		// 利用規約
		public const int TITLE_MSG_DISAGREE_TERMS = 1010;		// 利用規約に同意しない
		public const int TITLE_MSG_AGREE_TERMS = 1011;		// 利用規約に同意する
		public const int TITLE_MSG_TERMS_OF_AGREE_CONFRIM_TITLE = 1012;		// 確認
		public const int TITLE_MSG_TERMS_OF_AGREE_CONFRIM_CONTENT = 1013;		// 利用規約に同意してゲームを開始します。よろしいですか？
		
		public const int TITLE_MSG_ALERT_MAINTENANCE = 1014;		// メンテナンス中です。（アップデート）
		public const int TITLE_MSG_ALERT_VERSION_UP = 1015;		// 最新のバージョンではないため、ゲームを開始できません。（ストア）
		public const int TITLE_MSG_ALERT_COMMUNI_ERROR = 1016;		// 通信エラー
		public const int TITLE_MSG_ALERT_CACHE_CLEAR_CONTENT = 1017;		// ゲームのキャッシュデータを完全に削除し、ドリームポイントを消費して新しい冒険を始めます。セーブデータは消えないので、安心してください。
		public const int TITLE_MSG_ALERT_CONTACT_US_CONTENT = 1018;		// 不具合報告のウェブページを開きます。
		public const int TITLE_MSG_ALERT_DELETE_CHARACTER_CONTENT = 1019;		// セーブデータを削除して、最初からやりなおしますか？

		/// <summary>
		/// The second confirmation text takes 1020, the next number after 1019, not a slot beside
		/// 1013. Look it up by this name rather than assuming it is adjacent to its first variant.
		/// </summary>
		public const int TITLE_MSG_TERMS_OF_AGREE_CONFRIM_CONTENT_2 = 1020;		// 利用規約に同意しますか？（同意するまでアプリが終了しません）
		public const int TITLE_MSG_ALERT_APPLICATION_EXIT_TITLE = 1021;		// 利用規約に同意しない場合、ゲームの利用はできません。
		public const int TITLE_MSG_ALERT_APPLICATION_EXIT_CONTENT = 1022;		// アプリケーションを終了します。よろしいですか？
		public const int TITLE_MSG_TERMS_OF_DISAGREE_CONFRIM_CONTENT = 1023;		// このゲームを終了すると、現在の利用規約変更同意を保存できません。利用規約に同意しませんか？
		
		public const int TITLE_MSG_ALERT_BAN = 1024;		// お客様のアカウントに違反が確認されました。BANの可能性があります。
		/// <summary>
		/// The asset download entries end the title range at 1027, so a further title entry would
		/// take 1028.
		/// </summary>
		public const int TITLE_MSG_ASSET_DOWNLOAD_ALL = 1025;		// 追加データのダウンロード
		public const int TITLE_MSG_ALERT_ASSET_DOWNLOAD_ALL_CONTENT = 1026;		// 追加データのダウンロードを開始します。
		public const int TITLE_MSG_ALERT_CANCEL_ASSET_DOWNLOAD_ALL_CONTENT = 1027;		// 追加データのダウンロードを中止します。
		
		//=============================================================
		// 通信ダイアログ
		//=============================================================

		public const int COMMON_MSG_ALERT_ERROR_UNKNOWN_CONTENT = 10000;		// 予期せぬエラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_ERROR_CONTENT = 10001;		// 通信エラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_EXCEPTION_CONTENT = 10002;		// 通信例外エラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_SEND_ERROR_CONTENT = 10003;		// 送信エラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_EXCEPTION_ON_CONNECT_CONTENT = 10004;		// 接続時に例外エラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_SECURITY_EXCEPTION_ON_CONNECT_CONTENT = 10005;		// 接続時にセキュリティエラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_EXCEPTION_ON_RECEIVE_CONTENT = 10006;		// 受信時に通信例外エラーが発生しました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_TIMEOUT_DISCONNECT_CONTENT = 10007;		// レスポンスが返らず、接続がタイムアウトしました
		/// <summary>
		/// 10008 and 10010 carry the same text in their comments but are different numbers, so code
		/// can still tell the two disconnect causes apart by value.
		/// </summary>
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_DISCONNECT_BY_SERVER_CONTENT = 10008;		// サーバー側から切断されました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_DISCONNECT_BY_SERVER_USER_LIMIT_CONTENT = 10009;		// サーバメンテナンスなどにより切断されました
		public const int COMMON_MSG_ALERT_ERROR_NETWORK_DISCONNECT_BY_SERVER_LOGIC_CONTENT = 10010;		// サーバー側から切断されました
    }
}
