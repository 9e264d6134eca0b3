namespace Briletro {
/// <summary>
/// 一覧取得結果
/// </summary>
public enum BondMyListResult {
	/// <summary>
	/// 成功
	/// </summary>
	SUCCESS				= 0,
	/// <summary>
	/// 利用不可
	/// </summary>
	ERROR_NOT_AVARIABLE = 1,
	/// <summary>
	/// 無所属
	/// </summary>
	ERROR_NOT_AFFILIATION = 2,
}
}
