namespace Briletro {
	/// <summary>
	/// チップ色種別
	/// </summary>
	public enum CasinoChipColorType
	{
		/// <summary>
		/// Four colors with indexes 0 to 3. Num is 4, which is the same as the number of chip
		/// types.
		/// </summary>
		Red = 0,
		Blue,
		Green,
		Purple,
		
		Num,
	}
}
