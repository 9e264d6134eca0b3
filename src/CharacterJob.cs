// Stands in for the missing CharacterJob and CharacterJobStatus: the jobs the player may take (id and level each), from the server's JobListEvent.
namespace Briletro
{
	public class CharacterJobStatus
	{
		public int jobId;
		public int jobLv;
	}

	public class CharacterJob
	{
		public CharacterJobStatus[] jobList = new CharacterJobStatus[0];
		public bool updateJobList = true;	// true の間は就職可能リストをサーバに取りに行く

		public void FromPacket(JobListEvent packet)
		{
			jobList = new CharacterJobStatus[packet.JobList.Length];
			for (int i = 0; i < jobList.Length; i++)
			{
				jobList[i] = new CharacterJobStatus();
				jobList[i].jobId = packet.JobList[i].JobId;
				jobList[i].jobLv = packet.JobList[i].JobLv;
			}
			updateJobList = false;
		}
	}
}
