namespace Briletro
{
	// システムメニューのメッセージ (systemMenuMessage) の番号
	public static class MessageIndexSystemMenu
	{
		// nothing in src fixes these numbers: numbered in the order callers first use them
		public const int COMMUNITY_MENU_TITLE_FRIEND = 1;
		public const int COMMUNITY_MENU_TITLE_BOND_CHANGE = 2;
		public const int COMMUNITY_MENU_TITLE_PARTY_MEMBER = 3;
	}
}
