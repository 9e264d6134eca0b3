namespace Briletro {
/// <summary>
/// 通知種別
/// </summary>
public enum BondNotifyType {
	/// <summary>
	/// チャットのみ
	/// </summary>
	CHAT_ONLY			= 0,
	/// <summary>
	/// 作成
	/// </summary>
	CREATE				= 1,
	/// <summary>
	/// 加入
	/// </summary>
	JOIN				= 2,
	/// <summary>
	/// ログイン
	/// </summary>
	LOGIN				= 3,
	/// <summary>
	/// ログアウト
	/// </summary>
	LOGOUT				= 4,
	/// <summary>
	/// 追放
	/// </summary>
	EXPULSION			= 5,
	/// <summary>
	/// 脱退
	/// </summary>
	LEAVE				= 6,
	/// <summary>
	/// リーダー任命
	/// </summary>
	LEADER_APPOINTED	= 7,
	/// <summary>
	/// リーダー解任
	/// </summary>
	LEADER_DISMISSED	= 8,
	/// <summary>
	/// 休眠
	/// </summary>
	NO_ACTIVE			= 9,
}
}
