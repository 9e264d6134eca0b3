namespace Briletro
{
	// 訪問リストメニューのメッセージ (visiting_list_menu.msg) の番号。実際の番号を決めるものが src にないので、呼び出し側の初出順に振った
	public static class VisitingListMenuMessage
	{
		public static class Text
		{
			public const int IDView = 1;
			public const int NoData = 2;
		}
	}
}
