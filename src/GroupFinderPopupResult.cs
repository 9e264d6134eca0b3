namespace Briletro
{
	/// <summary>
	/// グループファインダーのポップアップ(参加確認・退出)を閉じた結果。
	/// </summary>
	public enum GroupFinderPopupResult
	{
		None,
		MatchingEnd,	// マッチング終了
		MatchingRetry,	// マッチングを続ける
		ContentEnter,	// コンテンツへ入場
		ContentExit,	// コンテンツから退出
	}
}
