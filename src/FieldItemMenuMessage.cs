// Message numbers of the field item menu messages (itemMenuMessage) named by the screens.
namespace Briletro
{
	public static class FieldItemMenuMessage
	{
		// Nothing in src fixes these numbers: numbered in the order callers first use them, from 3001 (a range no caller uses)
		public static class Id
		{
			public const int SelectItem = 3001;	// アイテム選択
		}
	}
}
