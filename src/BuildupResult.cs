namespace Briletro {
/// <summary>
/// 武器強化処理の結果
/// </summary>
public enum BuildupResult
{
	/// <summary>
	/// 成功
	/// </summary>
	Succes	= 0,

	/// <summary>
	/// 大成功
	/// </summary>
	GreatSuccess	= 1,

	/// <summary>
	/// 失敗
	/// </summary>
	Failure				= 10,

	/// <summary>
	/// ターゲットとなるアイテムが存在しない
	/// </summary>
	ItemNotFound		= 10,

	/// <summary>
	/// Qが足りない
	/// </summary>
	NotEnoughGold		= 11,
	
	/// <summary>
	/// ターゲットとなるアイテムが鍵をかけられています
	/// </summary>
	ItemLocked, //12
};
}
