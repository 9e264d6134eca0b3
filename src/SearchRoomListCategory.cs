namespace Briletro
{
	/// <summary>
	/// 検索を行うルームのカテゴリ
	/// </summary>
	public enum SearchRoomListCategory : int
	{
		/// <summary>フレンドルーム</summary>
		Friend = 0,

		/// <summary>盟友ルーム</summary>
		Bond = 1,

		/// <summary>ランダム</summary>
		Random = 2,

		/// <summary>お気に入り登録済み</summary>
		Favorite = 3
	}
}
