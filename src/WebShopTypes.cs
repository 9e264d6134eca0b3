namespace Briletro
{
	/// <summary>
	/// Webshop起動種別.
	/// </summary>
	public enum WebShopBootType
	{
		/// <summary>ガチャ/く.</summary>
		Gacha = 0,
		/// <summary> ショップ/お. </summary>
		Shop,
		/// <summary> チェンジ/こ. </summary>
		Change,
		/// <summary> ジェムショップ/づ.</summary>
		GemShop,
		/// <summary> WEBコースショップ/お.</summary>
		CourseShop,
	}

	/// <summary>
	/// ショップサブカテゴリごとの拡張機能指定.
	/// </summary>
	public enum WebShopSubCategoryInfo
	{
		/// <summary>有り得ない場合.</summary>
		None = 0,
		/// <summary>絆枠数拡張.</summary>
		BondExtend = 5,
		/// <summary>所持数拡張.</summary>
		BagExtend = 6,
		/// <summary>蘇生アイテム.</summary>
		Resurrection = 7,
		/// <summary>合成限界拡張.</summary>
		ComposeExtend = 8,
		/// <summary>倉庫拡張.</summary>
		WarehouseExtend = 10,
		/// <summary>倉庫拡張2.</summary>
		WarehouseExtend2 = 11,
	}

	/// <summary>
	/// Webコインの種別.
	/// </summary>
	public enum WebCoinType
	{
		/// <summary> フリー & 有償 </summary>
		Both,
		/// <summary> フリー </summary>
		Free,
		/// <summary> 有償 </summary>
		Paid,
	}

}
