namespace Briletro
{
	/// <summary>
	/// Event quest filters. Entries 4 to 8 are the QuestEventRank values plus 3, and entries 9 to
	/// 14 are the QuestEventType values plus 9.
	/// </summary>
	public enum QuestEventFilterType : int
	{
		None = -1,
		All = 0,
		WeeklyDungeon = 1,
		SupriseDungeon = 2,
		EventQuest = 3,
		Beginner = 4,
		Middle = 5,
		Upper = 6,
		Super = 7,
		UltraSuper = 8,
		NoneElemental = 9,
		FireElemental = 10,
		WaterElemental = 11,
		EarthElemental = 12,
		WindElemental = 13,
		Zell = 14,
		Max = 15,
	}
}
