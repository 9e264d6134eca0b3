namespace Briletro {
/// <summary>
/// 募集種別
/// </summary>
public enum BondRecruitmentType : byte {
	/// <summary>
	/// 取消
	/// </summary>
	Cancel			= 0,
	
	/// <summary>
	/// 新規募集
	/// </summary>
	NewWanted		= 1,
	
	/// <summary>
	/// 募集説明文変更
	/// </summary>
	ChangeMessage	= 2,
	
	/// <summary>
	/// リファレンス
	/// </summary>
	Reference		= 3,
}
}
