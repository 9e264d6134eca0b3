namespace Briletro
{
	/// <summary>
	/// Random event mission kinds, where None (0) is the default and Kill and Collect are 1 and 2.
	/// </summary>
	public enum RandomEventMissionCategory : int
	{
		None = 0,
		Kill = 1,
		Collect = 2,
	}
}
