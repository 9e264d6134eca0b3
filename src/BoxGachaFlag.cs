namespace Briletro {
/// <summary>
/// ボックスガチャフラグ列挙型
/// </summary>
public enum BoxGachaFlag {
	/// <summary>
	/// 初期値
	/// </summary>
	None				= 0,
	
	/// <summary>
	/// ガチャボックスリセットフラグ
	/// </summary>
	ResetGachaBox		= 1 << 0,
	
	/// <summary>
	/// カバン送付フラグ
	/// </summary>
	SentBag				= 1 << 1,
	
	/// <summary>
	/// ザレーン倉庫送付フラグ
	/// </summary>
	SentWarehouse		= 1 << 2,
	
	/// <summary>
	/// プレゼントボックス送付フラグ
	/// </summary>
	SentPresentBox		= 1 << 3,
	
};
}
