/*
 * Lists the message numbers, 1 to 10, used to look up the bond menu's item names. Each constant is
 * one menu entry, such as joining, appointing, expelling or leaving.
 */
namespace Briletro
{
	/// <summary>
	/// 絆メニューの項目名のメッセージ番号(bond_menu.msg)。8 は通信簿の見出しと同じ。
	/// </summary>
	public static class BondMenuMessageType
	{
		public const int MENU_NAME_BOND_JOIN = 1;
		public const int MENU_NAME_APPLICANT = 2;
		public const int MENU_NAME_APPOINT = 3;
		public const int MENU_NAME_DISMISSAL = 4;
		public const int MENU_NAME_EXCLUSION_MEMBER = 5;
		public const int MENU_NAME_BOND_LEAVE = 6;
		public const int MENU_NAME_MEMBER_INFO = 7;
		public const int MENU_NAME_BOND_MESSAGE = 8;
		public const int MENU_NAME_BOND_JOIN_SETTING = 9;
		public const int MENU_NAME_EXTEND_BOND = 10;
	}
}
