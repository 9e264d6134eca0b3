/*
 * Declares the pay module's callback shapes, for a finished payment, product fetch and purchase
 * registration, and its enums of finish reasons, pay methods and product kinds.
 */
using System.Collections.Generic;

namespace NorbeMex
{
	public delegate void OnPayFinish(PayEventArgs args);

	public delegate void OnRetrieveProductFinish(bool isSucceed, List<XYPayProductData> products);

	public delegate void OnRegisterPurchaseFinish(bool isSucceed, Dictionary<string, object> result);

	public enum EXYPayFinishReason
	{
		eSucceed,
		eUserCancel,
		eError,
	}

	public enum EPayMethod
	{
		eAli,
		eWeixin,
	}

	/// <summary>
	/// Cast straight to StoreProductType, so the numbering follows it.
	/// </summary>
	public enum XYPayProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}
}
