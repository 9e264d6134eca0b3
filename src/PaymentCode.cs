/*
 * Payment result codes, with Normalend at 0 and other values in groups starting at 10001, 20001
 * and 40001. The three register errors share the 2000x group, and the three receipt and
 * subscription states share the 4000x group.
 */
namespace Briletro
{
	public enum PaymentCode : int
	{
		Normalend = 0,
		WebSystemFault = 10001,
		ReceiptRegisterError = 20001,
		SubscriptionRegisterError = 20002,
		ConsumableRegisterError = 20003,
		ProcessedReceiept = 40001,
		RegisteredSubscription = 40002,
		CanceledSubscription = 40003,
	}
}
