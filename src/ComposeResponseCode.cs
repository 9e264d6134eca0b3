namespace Briletro
{
	/// <summary>
	/// Values 0, 1, 3 and 4 are defined, and 2 is unused.
	/// </summary>
	public enum ComposeResponseCode : int 
	{
		//正常終了
		Success = 0,
		//異常終了
		Failure = 1,

		//ロックされている商品
		ItemLocked = 3,

		//装備中
		ItemEquipped = 4,
	}
}
