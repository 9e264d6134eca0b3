namespace Briletro {
	/// <summary>
	/// カード：スート
	/// </summary>
	public enum CasinoCardSuit
	{
		/// <summary>
		/// スペード
		/// </summary>
		Spade = 1,

		/// <summary>
		/// ハート
		/// </summary>
		Heart,

		/// <summary>
		/// ダイヤ
		/// </summary>
		Diamond,

		/// <summary>
		/// クラブ
		/// </summary>
		Club,
	}
}
