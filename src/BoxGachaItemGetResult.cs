namespace Briletro {
/// <summary>
/// ボックスガチャの当選アイテム情報取得処理の結果
/// </summary>
public enum BoxGachaItemGetResult {
	/// <summary>
	/// ヌルドポインタ
	/// </summary>
	Null = 0,
	/// <summary>
	/// 成功
	/// </summary>
	Success,
	/// <summary>
	/// ゼルが足りない
	/// </summary>
	HaveNotCostItem,
	/// <summary>
	/// ガチャボックスが空
	/// </summary>
	EmptyGachaBox,
	/// <summary>
	/// カバンと倉庫が共に満杯
	/// </summary>
	ItemBagOrStorageFull,
};
}
