// Message numbers of the housing NPC/UI messages (housingNpcuiMessage) named by the screens.
namespace Briletro
{
	public static class HousingNpcuiMessage
	{
		// Nothing in src fixes these numbers: numbered in the order callers first use them, from 13101 (past the storage messages, MsgStorage)
		public static class Text
		{
			public const int HomeIn = 13101;	// 訪問
			public const int Remove = 13102;	// 削除
		}
	}
}
