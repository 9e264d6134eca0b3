namespace Briletro
{
	/// <summary>
	/// イベントクエストカテゴリ.
	/// 
	/// イベントクエストと CSV 上で識別できる単位です.
	/// </summary>
	public enum QuestEventCategory : int
	{
		WeeklyDungeon = 1,
		SupriseDungeon = 2,
		DailyDungeon = 3,
	}
}
