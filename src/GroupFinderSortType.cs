namespace Briletro
{
	/// <summary>
	/// グループファインダーのコンテンツ一覧のソート方法。値はソートポップアップのタグ(0, 1)。
	/// </summary>
	public enum GroupFinderSortType
	{
		OldRegister,	// 開始時刻の早い順
		NewRegister,	// 開始時刻の遅い順
	}
}
