namespace Briletro
{
	/// <summary>
	/// One row of the job list: the job's master record with the level the character has in it.
	/// A job quest row also carries the quest it offers.
	/// </summary>
	public class UIJobListData
	{
		public enum EquipType
		{
			None,
			My,
			Other
		}

		public int allIndex;
		public int level;
		public JobData masterData;
		public int qusetId;

		public UIJobListData(int level, JobData masterData)
		{
			this.level = level;
			this.masterData = masterData;
		}
	}
}
