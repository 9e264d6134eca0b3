namespace Briletro
{
	/// <summary>
	/// TRADE_MENUメッセージ番号(取引メニュー関連)
	/// </summary>
	public static class TradeMenuMsgNo
	{
		/// <summary> 一覧タイトル(MSG_SEQ:1001) </summary>
		public const int TRADE_MENU_MSG_LIST_TITLE = 1001;
		/// <summary> 一覧のキャンセルボタン(MSG_SEQ:1002) </summary>
		public const int TRADE_MENU_MSG_LIST_BUTTON_CANCEL = 1002;
		/// <summary> 一覧の所持金(MSG_SEQ:1003) </summary>
		public const int TRADE_MENU_MSG_LIST_ZELL = 1003;
		/// <summary> 一覧の選択済み(MSG_SEQ:1004) </summary>
		public const int TRADE_MENU_MSG_LIST_SELECTED = 1004;
		/// <summary> エラーキャンセルされた(MSG_SEQ:2001) </summary>
		public const int TRADE_MENU_MSG_ERROR_CANCEL = 2001;
		/// <summary> エラー自分が取引中(MSG_SEQ:2002) </summary>
		public const int TRADE_MENU_MSG_ERROR_IN_PROGRESS_MY = 2002;
		/// <summary> エラー相手が取引中(MSG_SEQ:2003) </summary>
		public const int TRADE_MENU_MSG_ERROR_IN_PROGRESS_PARTNER = 2003;
		/// <summary> エラー相手が存在しない(MSG_SEQ:2004) </summary>
		public const int TRADE_MENU_MSG_ERROR_IS_NOT_EXISTING = 2004;
		/// <summary> エラー通信失敗(MSG_SEQ:2005) </summary>
		public const int TRADE_MENU_MSG_ERROR_FAILED_COMMUNICATE = 2005;
		/// <summary> エラーアイテムを持っていない(MSG_SEQ:2006) </summary>
		public const int TRADE_MENU_MSG_ERROR_DONT_HAVE_ITEM = 2006;
		/// <summary> エラー所持数が限界(MSG_SEQ:2007) </summary>
		public const int TRADE_MENU_MSG_ERROR_BAG_IS_FULL = 2007;
		/// <summary> エラー所持金不足(MSG_SEQ:2008) </summary>
		public const int TRADE_MENU_MSG_ERROR_DONT_HAVE_GOLD = 2008;
		/// <summary> エラー仮所持金不足(MSG_SEQ:2009) </summary>
		public const int TRADE_MENU_MSG_ERROR_DONT_KARI_GOLD = 2009;
		/// <summary> エラー所持金が上限(MSG_SEQ:2010) </summary>
		public const int TRADE_MENU_MSG_ERROR_DONT_GOLD_IS_FULL = 2010;
		/// <summary> エラー仮所持金が上限(MSG_SEQ:2011) </summary>
		public const int TRADE_MENU_MSG_ERROR_DONT_KARI_GOLD_IS_FULL = 2011;
		/// <summary> エラー依頼(MSG_SEQ:2012) </summary>
		public const int TRADE_MENU_MSG_ERROR_REQUEST = 2012;
	}
}
