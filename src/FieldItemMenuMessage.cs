// Message numbers of the field item menu messages (itemMenuMessage) named by the screens.
namespace Briletro
{
	public static class FieldItemMenuMessage
	{
		// Nothing in src fixes these numbers: numbered in the order callers first use them, from 3001 (a range no caller uses)
		public static class Id
		{
			public const int SelectItem = 3001;	// アイテム選択
			public const int Used = 3002;		// <x0>を使用した
			public const int UseFailed = 3003;	// 使用できなかった
			public const int Use = 3004;		// 使用
			public const int CannotUse = 3005;	// ここでは使用できないアイテム
		}
	}
}
