/*
 * One constant: the party menu's name is message 1.
 */
namespace Briletro
{
	/// <summary>
	/// パーティーメニューの項目名のメッセージ番号(party_menu.msg)。
	/// </summary>
	public static class PartyMenuMessageType
	{
		public const int MENU_NAME_PARTY = 1;
	}
}
