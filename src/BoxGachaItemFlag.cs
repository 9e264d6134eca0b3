namespace Briletro {
/// <summary>
/// ボックスガチャアイテム抽選フラグ列挙型
/// </summary>
public enum BoxGachaItemFlag {
	/// <summary>
	/// 初期値
	/// </summary>
	None					= 0,
	
	/// <summary>
	/// リセット報酬フラグ
	/// </summary>
	ResetReward				= 1 << 0,
	
};
}
