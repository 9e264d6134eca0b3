// Message numbers of the housing NPC/UI messages (housingNpcuiMessage) named by the screens.
namespace Briletro
{
	public static class HousingNpcuiMessage
	{
		// Nothing in src fixes these numbers: numbered in the order callers first use them, from 13001 (a range no caller uses)
		public static class Text
		{
			public const int HomeIn = 13001;	// 訪問
			public const int Remove = 13002;	// 削除
		}
	}
}
