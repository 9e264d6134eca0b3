namespace Briletro
{
	//作成日:2014/2/6
	/// <summary>
	/// WAREHOUSE_MENUメッセージ番号(IS(11:倉庫メニュー関連))
	/// </summary>
	public static class WarehouseMenuMsgNo
	{
		/// <summary> ルートメニュー名称(MSG_SEQ:1) </summary>
		public const int WAREHOUSE_MENU_MSG_ROOT_NAME = 1;
		/// <summary> ルートメニュー吹き出しテキスト(MSG_SEQ:2) </summary>
		public const int WAREHOUSE_MENU_MSG_ROOT_BALLOON = 2;
		/// <summary> 受け取るメニュー名称(MSG_SEQ:3) </summary>
		public const int WAREHOUSE_MENU_MSG_RECEIVE_NAME = 3;
		/// <summary> 受け取るアイテム一覧タイトル(MSG_SEQ:4) </summary>
		public const int WAREHOUSE_MENU_MSG_RECEIVE_ITEM_LIST_TITLE = 4;
		/// <summary> 受け取るアイテムなし(MSG_SEQ:5) </summary>
		public const int WAREHOUSE_MENU_MSG_RECEIVE_ITEM_LIST_NONE = 5;
		/// <summary> 受け取るメニュー名称2(MSG_SEQ:6) </summary>
		public const int WAREHOUSE_MENU_MSG_RECEIVE_DECISION_NAME = 6;
		/// <summary> 受け取るメニューの引き渡し取引タイトル(MSG_SEQ:7) </summary>
		public const int WAREHOUSE_MENU_MSG_RECEIVE_TRADE_TITLE = 7;
		/// <summary> 受け取る吹き出しテキスト(MSG_SEQ:8) </summary>
		public const int WAREHOUSE_MENU_MSG_RECEIVE_BALLOON = 8;
		/// <summary> 送るメニュー名称(MSG_SEQ:9) </summary>
		public const int WAREHOUSE_MENU_MSG_SEND_NAME = 9;
		/// <summary> 送るアイテムの一覧タイトル(MSG_SEQ:10) </summary>
		public const int WAREHOUSE_MENU_MSG_SEND_ITEM_LIST_TITLE = 10;
		/// <summary> 送るアイテムなし(MSG_SEQ:11) </summary>
		public const int WAREHOUSE_MENU_MSG_SEND_ITEM_LIST_NONE = 11;
		/// <summary> 送るメニュー名称2(MSG_SEQ:12) </summary>
		public const int WAREHOUSE_MENU_MSG_SEND_DECISION_NAME = 12;
		/// <summary> 送るメニューの引き渡し時取引タイトル(MSG_SEQ:13) </summary>
		public const int WAREHOUSE_MENU_MSG_SEND_TRADE_TITLE = 13;
		/// <summary> 送る吹き出しテキスト(MSG_SEQ:14) </summary>
		public const int WAREHOUSE_MENU_MSG_SEND_BALLOON = 14;
		/// <summary> エラー受け取り出来なかった(MSG_SEQ:15) </summary>
		public const int WAREHOUSE_MENU_MSG_ERROR_RECEIVE_FAILED = 15;
		/// <summary> エラー送付出来なかった(MSG_SEQ:16) </summary>
		public const int WAREHOUSE_MENU_MSG_ERROR_SEND_FAILED = 16;
		/// <summary> エラー不明なエラーが発生した(MSG_SEQ:17) </summary>
		public const int WAREHOUSE_MENU_MSG_ERROR_UNKNOWN = 17;
		/// <summary> エラー所持数が限界(MSG_SEQ:18) </summary>
		public const int WAREHOUSE_MENU_MSG_ERROR_BAG_FULL = 18;
		/// <summary> エラー倉庫の上限(MSG_SEQ:19) </summary>
		public const int WAREHOUSE_MENU_MSG_ERROR_WAREHOUSE_FULL = 19;
		/// <summary> 所持限界拡張メニュー名称(MSG_SEQ:20) </summary>
		public const int WAREHOUSE_MENU_MSG_BAG_EXTEND_NAME = 20;
		/// <summary> ストレージ拡張メニュー名称(MSG_SEQ:21) </summary>
		public const int WAREHOUSE_MENU_MSG_STORAGE_EXTEND_NAME = 21;
	}
}
