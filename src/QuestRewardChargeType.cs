namespace Briletro
{
	/// <summary>
	/// Byte backed. Free and NoCharge are separate values, 0 and 1.
	/// </summary>
	public enum QuestRewardChargeType : byte
	{
		Free = 0,		// 無料
		NoCharge = 1,
		Weekly = 2,		// 毎週課金
		Daily = 3,		// 毎日課金
		Hour = 4,		// 時間課金
		Month = 5,		// 毎月課金
	}
}
