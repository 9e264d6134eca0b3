namespace Briletro
{
	/// <summary>
	/// A completed purchase as the store reports it.
	/// </summary>
	public class StorePurchaseData
	{
		public string productId;
		public string transactionId;
		public string receipt;
		public string signature;
	}
}
