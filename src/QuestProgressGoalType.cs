namespace Briletro
{
	/// <summary>
	/// Byte-backed goal kinds whose values count up from World (0), so Npc, Trigger and Position
	/// are 1, 2 and 3.
	/// </summary>
	public enum QuestProgressGoalType : byte
	{
		World = 0,
		Npc,
		Trigger,
		Position,
	}
}
