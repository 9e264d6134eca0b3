/*
 * Purchase error codes and the states of a purchase, both stored as int with 0 as NONE. The states
 * run from wait states (1 to 4) to the two end states, failed (5) and succeeded (6).
 */
using UnityEngine;

namespace Briletro
{
	public enum PurchaseErrorCode : int
	{
		NONE = 0,
		HasReceipt = 1,
		NotSupported = 2,
		RetrieveProductFailed = 3,
		NoProductId = 4,
		PurchaseFailed = 5,
		FinishTransactionFailed = 6,
	}

	public enum PurchaseState : int
	{
		NONE = 0,

		WAIT_INIT = 1,              // 初期化待ち
		WAIT_Transaction = 2,       // トランザクション終了待ち
		WaitRetrieveProduct = 3,    // 購入アイテム情報取得待ち
		WaitPurchase = 4,           // 購入待ち

		END_FAILED = 5,             // 失敗で終了した
		END_SUCCEEDED = 6,          // 成功で終了した

	}
}
