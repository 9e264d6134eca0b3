namespace Briletro
{
	/// <summary>
	/// Result of an inventory update (trade, reward, item use). Success is 0; the screens also
	/// call it None or Ok.
	/// </summary>
	public enum InventoryUpdateResponseCode
	{
		Success = 0,
		None = 0,
		Ok = 0,
		BagIsFull = 1,
		NotEnoughMoney = 2,
		AlreadyRewarded = 3,
		Failure = 4,
	}
}
