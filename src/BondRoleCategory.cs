namespace Briletro {
/// <summary>
/// 権限カテゴリ
/// </summary>
public enum BondRoleCategory {
	/// <summary>
	/// ギルドリーダー
	/// </summary>
	BOND_LEADER = 0,
	/// <summary>
	/// ギルドメンバー
	/// </summary>
	BOND_MEMBER = 1,
	Leader = BOND_LEADER,
}
}
