namespace Briletro
{

	/// <summary>
	/// 別ハウジング表示一覧の表示種別
	/// </summary>
	public enum VisitingListType
	{
		/// <summary>
		/// フレンド
		/// </summary>
		Friend,
		/// <summary>
		/// 絆
		/// </summary>
		Bond,
		/// <summary>
		/// ランダム
		/// </summary>
		Random,
		/// <summary>
		/// お気に入り
		/// </summary>
		Favorite
	}
}
