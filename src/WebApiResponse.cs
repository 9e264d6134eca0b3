namespace Briletro
{
	//作成日：2016/3/1

	/// <summary>
	/// Web応答結果コード
	/// </summary>
	public enum WebApiResponse
	{
		/// <summary>
		/// 正常
		/// </summary>
		Success = 0,
		/// <summary>
		/// 一部異常1.
		/// </summary>
		SucceedsPartially1 = 1,
		/// <summary> 一部異常2.</summary>
		SucceedsPartially2 = 2,
		/// <summary> 一部異常3.</summary>
		SucceedsPartially3 = 3,
		/// <summary> 一部異常4.</summary>
		SucceedsPartially4 = 4,
		/// <summary> 一部異常5.</summary>
		SucceedsPartially5 = 5,
		/// <summary> 一部異常6.</summary>
		SucceedsPartially6 = 6,
		/// <summary> 一部異常7.</summary>
		SucceedsPartially7 = 7,
		/// <summary> 一部異常9.</summary>
		SucceedsPartially9 = 9,
		/// <summary> 一部異常10.</summary>
		SucceedsPartially10 = 10,
		/// <summary> 一部異常11.</summary>
		SucceedsPartially11 = 11,
		/// <summary> 一部異常12.</summary>
		SucceedsPartially12 = 12,
		/// <summary> 一部異常13.</summary>
		SucceedsPartially13 = 13,
		/// <summary> 一部異常14.</summary>
		SucceedsPartially14 = 14,
		/// <summary> 一部異常15.</summary>
		SucceedsPartially15 = 15,
		/// <summary> 失敗 </summary>
		Failure = 16,
		/// <summary> ビジー </summary>
		Busy = 17,
		/// <summary> 応答なし </summary>
		NoResponse = 18,

		/// <summary>
		/// ID不正
		/// </summary>
		InvalidId = 8,

		/// <summary>
		/// 満者
		/// </summary>
		BagIsFull = 20,
		/// <summary>
		/// 除外エリア
		/// </summary>
		FieldLeaving = 21,
		/// <summary>
		/// オブジェクト状態不可
		/// </summary>
		ImpossibleToAcquire = 22,
		/// <summary>
		/// 入手数limit到達
		/// </summary>
		AcquisitionUpperLimit = 23,
		/// <summary>
		/// ジェム不足
		/// </summary>
		NotEnoughGem = 24,
		/// <summary>
		/// 限定ガチャ回数不可
		/// </summary>
		TicketRestriction = 25,
		/// <summary>
		/// 限定ガチャ回数不足
		/// </summary>
		NotEnoughTicket = 26,
		/// <summary>
		/// 無料ガチャ回数不可
		/// </summary>
		FreeRestriction = 27,
		/// <summary>
		/// 無料ガチャ回数不足
		/// </summary>
		NotEnoughFree = 28,
		/// <summary>
		/// 無効割引ID
		/// </summary>
		InvalidDiscountId = 29,
		/// <summary>
		/// 所定回数到達
		/// </summary>
		ExceededRevolving = 30,
		/// <summary>
		/// 無効数量
		/// </summary>
		InvalidQuantity = 31,
		/// <summary>
		/// 実施中でない
		/// </summary>
		NotRunning = 32,
		/// <summary>
		/// 完結してる
		/// </summary>
		AlreadyCompleted = 33,
		/// <summary>
		/// 個数拡張不可
		/// </summary>
		NotExtendable = 34,
		/// <summary>
		/// ゴールド不足
		/// </summary>
		NotEnoughGold = 35,
		/// <summary>
		/// 該当部位なし
		/// </summary>
		NotFoundBuildupPart,
		/// <summary>
		/// 対象アイテム不足
		/// </summary>
		IsNotEnoughBuildupItem,
		/// <summary>
		/// 該当装備なし
		/// </summary>
		NotFoundBuildupEquip,
		/// <summary>
		/// ジェムの指定が不正
		/// </summary>
		BadDesignationOfGem,
		/// <summary>
		/// 確率的失敗
		/// </summary>
		FailByProbability,
	}
}
