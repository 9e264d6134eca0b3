namespace Briletro
{
	/// <summary>
	/// Quest list filters where None (-1) sits below All (0), and Max (5) is the count.
	/// </summary>
	public enum QuestFilterType : int
	{
		None = -1,
		All = 0,
		Main = 1,
		Sub = 2,
		Job = 3,
		Key = 4,
		Max = 5,
	}
}
