namespace Briletro
{
	// システムメニューのメッセージ (systemMenuMessage) の番号
	public static class MessageIndexSystemMenu
	{
		// nothing in src fixes these numbers: the side panel's labels of the same menus (ImproveSidePanelMainMenu)
		public const int COMMUNITY_MENU_TITLE_FRIEND = 9;
		public const int COMMUNITY_MENU_TITLE_BOND_CHANGE = 101;
		public const int COMMUNITY_MENU_TITLE_PARTY_MEMBER = 223;
	}
}
