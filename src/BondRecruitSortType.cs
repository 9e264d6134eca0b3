namespace Briletro {
/// <summary>
/// ソート種別
/// </summary>
public enum BondRecruitSortType {
	/// <summary>
	/// なし
	/// </summary>
	None = -1,
	/// <summary>
	/// 古い順
	/// </summary>
	OldRegister = 0,
	/// <summary>
	/// 新しい順
	/// </summary>
	NewRegister = 1,
	/// <summary>
	/// 保持用
	/// </summary>
	Max,
}
}
