namespace Briletro
{
	/// <summary>
	/// Receives the Google Play billing plugin's answers as the Java listener reports them.
	/// </summary>
	public interface IUnityGooglePlayPurchaseListener
	{
		void OnSetupSucceeded();
		void OnSetupFailed(StoreInitializationFailureReason reason);
		void OnQueryInventorySucceeded(string json);
		void OnQueryInventoryFailed();
		void OnPurchaseSucceeded(string productId, string transactionId, string receipt, string signature);
		void OnPurchaseFailed(string productId, StorePurchaseFailureReason reason);
		void OnConsumePurchaseSucceeded(string productId);
		void OnConsumePurchaseFailed(string productId);
	}
}
