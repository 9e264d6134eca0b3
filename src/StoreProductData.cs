namespace Briletro
{
	/// <summary>
	/// One product as the store lists it, with the transaction of its last purchase.
	/// </summary>
	public class StoreProductData
	{
		public string localizedPriceString;
		public string localizedTitle;
		public string localizedDescription;
		public string isoCurrencyCode;
		public float localizedPrice;
		public StoreProductType productType;
		public string productId;
		public string transactionId;
		public string receipt;
		public string signature;
	}
}
