namespace Briletro
{
	/// <summary>
	/// Named quest numbers. The values do not follow declaration order, because QUEST_S1011 (26)
	/// comes last but is the smallest.
	/// </summary>
	public static class QuestConstant
	{
		public const int QUEST_M16 = 39;
		public const int QUEST_S1022 = 65;

		public const int QUEST_S1058 = 131;
		public const int QUEST_S1072 = 145;
		public const int QUEST_M54 = 154;
		public const int QUEST_M55 = 155;
		
		public const int QUEST_S1011 = 26;
	}
}
