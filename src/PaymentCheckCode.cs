/*
 * Result codes of a payment check, with Available at 0 and the other codes at 9999, 10001 and
 * 20001.
 */
namespace Briletro
{
	public enum PaymentCheckCode : int
	{
		Available = 0,
		OverNumberOfSubscriptionDays = 10001,
		IllegalProductId = 20001,
		Unknown = 9999,
	}
}
