namespace Briletro {
	/// <summary>
	/// アクション種別
	/// </summary>
	public enum CasinoBlackjackActionType
	{
		/// <summary>
		/// プレイヤー
		/// </summary>
		Player = 1,
		/// <summary>
		/// ディーラー
		/// </summary>
		Dealer,
	}
}
