using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// Receives the store's answers: setup, product list, purchase and finished transactions.
	/// </summary>
	public interface IStorePurchaseListener
	{
		void OnSetupSucceeded();
		void OnSetupFailed(StoreInitializationFailureReason reason);
		void OnRetrieveProductSucceeded(List<StoreProductData> products);
		void OnRetrieveProductFailed();
		void OnPurchaseSucceeded(StorePurchaseData purchase);
		void OnPurchaseFailed(string productId, StorePurchaseFailureReason reason);
		void OnFinishTransactionSucceeded(string productId, string transactionId);
		void OnFinishTransactionFailed(string productId, string transactionId);
	}
}
