namespace Briletro
{
	/// <summary>
	/// クエスト名タイトルをクリア表示にするか開始時にするかのフラグ
	/// </summary>
	public enum UIFieldQuestTitleType
	{
		/// <summary> 開始時 </summary>
		Start,
		/// <summary> クリア時</summary>
		Clear,
	}
}
