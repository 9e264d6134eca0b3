namespace Briletro
{
	/// <summary>
	/// How quest conditions combine, with None (0) as the default and And and Or as 1 and 2.
	/// </summary>
	public enum QuestLogicalOperator : int
	{
		None = 0,
		And = 1,
		Or = 2,
	}
}
