namespace Briletro
{
	/// <summary>
	/// Quest categories numbered from 1, so the default value 0 matches none of them.
	/// </summary>
	public enum QuestCategory : int
	{
		Main = 1,
		Sub = 2,
		Job = 3,
		Daily = 4,
		Weekly = 5,
		Event = 6,
	}
}
