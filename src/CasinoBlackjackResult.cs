namespace Briletro {
	/// <summary>
	/// プレイ結果
	/// </summary>
	public enum CasinoBlackjackResult
	{
		/// <summary>
		/// 成功
		/// </summary>
		Success = 0,
		
		/// <summary>
		/// プレイヤーの勝利
		/// </summary>
		PlayerWin,
		
		/// <summary>
		/// ディーラーの勝利
		/// </summary>
		DealerWin,
		
		/// <summary>
		/// 引き分け
		/// </summary>
		Draw,

		/// <summary>
		/// 失敗
		/// </summary>
		Failure,

		/// <summary>
		/// 値が足りない
		/// </summary>
		NotHaveCost,

		/// <summary>
		/// 最大値超過
		/// </summary>
		CostOver,

		/// <summary>
		/// メダル持ちすぎ
		/// </summary>
		HaveMedalLimitOver,
	}
}
