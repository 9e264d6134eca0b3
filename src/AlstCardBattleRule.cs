namespace Briletro
{
	public enum AlstCardBattleRule : int
	{
		None,
		Open,
		Close,
		Random,
		Order,
		Reverse,
		Swap,
		/// <summary>
		/// Num equals the number of rules, including None.
		/// </summary>
		Num,
		// No special rule chosen: the invite sends None for the original rules.
		Originalrule = None,
	}
}
