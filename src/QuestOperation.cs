namespace Briletro
{
	/// <summary>
	/// Reference and None both equal 0, so they compare equal and cannot be told apart.
	/// </summary>
	public enum QuestOperation : int
	{
		/// <summary>
		/// None のエイリアス.
		/// </summary>
		Reference = 0,

		
		/// <summary>
		/// 未定義.
		/// </summary>
		None = 0,
		
		/// <summary>
		/// クエストを受注する
		/// </summary>
		Receive = 1,
		
		/// <summary>
		/// クエストを達成する
		/// </summary>
		Achievement = 2,
		
		/// <summary>
		/// クエストをキャンセルする
		/// </summary>
		Cancel = 3,
	}
}
