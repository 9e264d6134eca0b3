// Stands in for the missing CharacterGrowth: a character's current job, its level and experience, as the server's status packet gives them.
namespace Briletro
{
	public class CharacterGrowth
	{
		public int jobId;
		public int baseLevel;
		public int baseExp;
		public int baseNextExp;		// 次のレベルまでにこのレベルで要る経験値 (baseExp はこのレベルで得た分)

		public void FromPacket(PlayerStatusPacket packet)
		{
			jobId = packet.jobId;
			baseLevel = packet.jobLevel;
			baseExp = packet.jobExp;
			baseNextExp = packet.jobNextExp;
		}
	}
}
