// Message numbers of field.msg named by the screens.
namespace Briletro
{
	public static class FieldMessage
	{
		// Nothing in src fixes this number: numbered in the order callers first use them, from 7001 (a range no caller of field.msg uses)
		public const int DUNGEON_ESCAPE_ITEM_USE_TITLE = 7001;	// {0} を {1} 個使って脱出
		public const int DUNGEON_EXIT_BUTTON = 7002;	// ダンジョンの階層から出るボタン
	}
}
