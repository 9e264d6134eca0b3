namespace Briletro
{
	/// <summary>
	/// グループファインダーメニューを閉じた理由。
	/// </summary>
	public enum GroupFinderMenuResult
	{
		None,
		MatchingStart,	// 参加申請が通りマッチング待ちに入った
		MenuLocked,		// メニューが開けなかった
	}
}
