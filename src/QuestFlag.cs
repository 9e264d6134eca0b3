namespace Briletro
{
	/// <summary>
	/// Quest bit flags that can be combined; for example, Cancel | KeyQuest gives 5.
	/// </summary>
	public enum QuestFlag : int
	{
		None = 0,
		Cancel = 1 << 0,
		Repeat = 1 << 1,
		KeyQuest = 1 << 2,
	}
}
