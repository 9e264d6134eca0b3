namespace Briletro
{
	/// <summary>
	/// Event quest ranks from 1 to 5, where the default 0 matches no rank.
	/// </summary>
	public enum QuestEventRank : int
	{
		Beginner = 1,
		Middle = 2,
		Upper = 3,
		Super = 4,
		UltraSuper = 5,
	}
}
