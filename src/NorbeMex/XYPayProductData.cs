/*
 * Plain data holder for one purchasable product: localized price text and value, title,
 * description, currency code, product type and id, transaction id, virtual amount and pay method.
 */
using UnityEngine;


namespace NorbeMex
{
	public class XYPayProductData
	{
		public string                  localizedPriceString;
		public string                  localizedTitle;
		public string                  localizedDescription;
		public string                  isoCurrencyCode;
		public float                   localizedPrice;

		public XYPayProductType        productType;
		public string                  productId;
		public string                  transactionId;

		public string                  virtualProductAmount;
		public EPayMethod			   payMethod;				//pay method
	}

}
