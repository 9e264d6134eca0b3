namespace Briletro
{
	/// <summary>
	/// Receipt result codes, with NormalEnd at 0 and the two error codes at 10001 and 20001.
	/// </summary>
	public enum ReceiptResultCode : int
	{
		NormalEnd = 0,
		UnknownError = 10001,
		UnknownReceipt = 20001,
	}
}
