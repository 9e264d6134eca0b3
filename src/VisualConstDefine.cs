namespace Briletro
{
	/////////////////////////////////////////////////////////////////////
	///
	/// Fieldで使う見た目関連
	/// 

	/// <summary>
	/// 頭装備の表示フラグ種別（0:非表示,1:表示,2:プレイヤー,3:パートナー）
	/// </summary>
	public enum VisibleHeadAccessoryType
	{
		/// <summary> 非表示 </summary>
		Invisible,
		/// <summary> 非表示 (Invisible と同じ) </summary>
		None = Invisible,
		/// <summary> 表示 </summary>
		Visible,
		/// <summary> プレイヤー </summary>
		VisiblePlayer,
		/// <summary> パートナー </summary>
		VisiblePartner,
		/// <summary> Maxの値 </summary>
		Max,
		/// <summary> 非表示 (Invisible と同じ) </summary>
		Hidden = Invisible,
	}

	/// <summary>
	/// モーション時の頭の表示フラグ種別（0:非表示,1:表示,2:パーティ）
	/// </summary>
	public enum VisibleMotionHeadType
	{
		/// <summary> 非表示 </summary>
		Invisible,
		/// <summary> 表示 </summary>
		Visible,
		/// <summary> パーティ </summary>
		VisibleParty,
		/// <summary> Maxの値 </summary>
		Max
	}

	/// <summary>
	/// モーション時の武器の表示フラグ種別（0:非表示,1:表示,2:パーティ）
	/// </summary>
	public enum VisibleMotionWeaponType
	{
		/// <summary> 非表示 </summary>
		Invisible,
		/// <summary> 表示 </summary>
		Visible,
		/// <summary> パーティ </summary>
		VisibleParty,
		/// <summary> Maxの値 </summary>
		Max
	}

	/// <summary>
	/// モーション時のアクセの表示フラグ種別（0:非表示,1:表示,2:パーティ）
	/// </summary>
	public enum VisibleMotionAccessoryType
	{
		/// <summary> 非表示 </summary>
		Invisible,
		/// <summary> 表示 </summary>
		Visible,
		/// <summary> パーティ </summary>
		VisibleParty,
		/// <summary> Maxの値 </summary>
		Max
	}

	/// <summary>
	/// 表示オプション（0:自動,1:非表示,2:表示）
	/// </summary>
	public enum VisualOption
	{
		/// <summary> 自動 </summary>
		Auto,
		/// <summary> 非表示 </summary>
		Invisible,
		/// <summary> 表示 </summary>
		Visible,
	}

	/// <summary>
	/// 武器のモーションカテゴリー指定
	/// </summary>
	public static class WeaponMotionCategory
	{
		/// <summary>
		/// 刀 
		/// </summary>
		public const int KATANA = 12;

		/// <summary>
		/// 双剣 
		/// </summary>
		public const int DUAL_WEAPON = 13;
	}
}
