namespace Briletro
{
	/// <summary>
	/// One bit for each weekday with Sunday lowest, so all seven days together give 127.
	/// </summary>
	public enum QuestEventDayOfWeekFlag : int
	{
		None = 0,
		Sunday = 1 << 0,
		Monday = 1 << 1,
		Tuesday = 1 << 2,
		Wednesday = 1 << 3,
		Thursday = 1 << 4,
		Friday = 1 << 5,
		Saturday = 1 << 6,
	}
}
