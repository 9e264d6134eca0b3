namespace Briletro
{
	/// <summary>
	/// ショップバナーのカテゴリ
	/// </summary>
	public enum ShopBannerCategory : int
	{
	    /// <summary>ガチャ</summary>
	    Gacha = 0,

	    /// <summary>グッズショップ</summary>
	    GoodsShop = 1,

	    /// <summary>交換</summary>
	    Change = 2,

	    /// <summary>クリスタルリチャージ</summary>
	    Gem = 3,

	    /// <summary>お知らせ</summary>
	    Information = 4
	}

	/// <summary>
	/// ネイティブアセット表示言語
	/// </summary>
	public enum ShopLanguageEnum : int
	{
	    /// <summary>表示言語、指定なし</summary>
	    Default = 0,

	    /// <summary>台湾</summary>
	    Taiwan = 1,
	}
}
