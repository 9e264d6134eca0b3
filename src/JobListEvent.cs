namespace Briletro
{
	/// <summary>
	/// 就職可能ジョブ一覧 (JobListReq への応答)。ジョブごとの id・レベル・経験値
	/// </summary>
	public class JobListEvent : EventPacketBase
	{
		public JobListParameter[] JobList = new JobListParameter[0];

		public override EventCode GetEventCode()
		{
			return EventCode.JobList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
				// The list comes under the job id code, one JobListParameter per job.
				case (byte)ParameterCode.JobId:	JobList = reader.ReadParameterPacketArray<JobListParameter>();	break;
				default:						reader.SkipParameter();											break;
				}
			}
		}
	}
}
