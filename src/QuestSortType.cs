namespace Briletro
{
	/// <summary>
	/// クエスト　ソート種別.
	/// </summary>
	public enum QuestSortType : int
	{
		None = -1,
		IdAsc = 0,
		IdDesc,
		/// <summary>
		/// Max is 2 implicitly, and counts the sorts.
		/// </summary>
		Max,
	}
}
