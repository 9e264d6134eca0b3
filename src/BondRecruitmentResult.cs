namespace Briletro {
/// <summary>
/// 募集結果
/// </summary>
public enum BondRecruitmentResult : byte {
	/// <summary>
	/// 成功
	/// </summary>
	Success				= 0,
	
	/// <summary>
	/// 自分の募集中
	/// </summary>
	AlreadyRecruited	= 1,
	
	/// <summary>
	/// メンバー数上限
	/// </summary>
	UpperLimitOfMembers	= 2,
	
	/// <summary>
	/// 権限なし
	/// </summary>
	NoRight				= 3,
	
	/// <summary>
	/// 未募集
	/// </summary>
	NotRecruited		= 4,
	
	/// <summary>
	/// サーバービジー
	/// </summary>
	Busy				= 5,
}
}
