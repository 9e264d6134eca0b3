// One offered-quest slot of the save data: the quest's id (0 = free slot) and its progress bytes.
namespace Briletro
{
	public class OfferQuestData
	{
		public int questId;
		public int version;
		public byte[] data = new byte[SaveData.QuestDataSize];
	}
}
