namespace Briletro
{
	//作成日：2014/11/20

	/// <summary>
	/// フレンド一覧の並び種別
	/// </summary>
	public enum UserContactListSortType
	{
		/// <summary>
		/// 最後にインスタンスフィールドで遊んだ日時で並べる（降順）
		/// </summary>
		LastPlayTimeDesc,

		/// <summary>
		/// 最後にインスタンスフィールドで遊んだ日時で並べる（昇順）
		/// </summary>
		LastPlayTimeAsc
	}
}
