namespace Briletro {
	/// <summary>
	/// チップ種別
	/// </summary>
	public enum CasinoChipType
	{
		/// <summary>
		/// None is -1 so that it falls outside the index range. The chip values are 0 to 3, and Num
		/// is 4.
		/// </summary>
		None = -1,

		Chip_1 = 0,				// Red    :  1
		Chip_5,				// Blue   :  5
		Chip_25,			// Green  : 25
		Chip_100,			// Purple :100

		Num,				// 総数
		Max = Num,
	}
}
