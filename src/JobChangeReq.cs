/*
 * Sends a JobChange request carrying the job id from the constructor as one int parameter, under
 * code 52 rather than 0.
 */
namespace Briletro
{
	public class JobChangeReq : RequestPacketBase
	{
		public JobChangeReq(int JobId)
		{
			this.JobId = JobId;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.JobChange;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(52);
			writer.WriteInt(this.JobId);
		}
		public int JobId;
	}
}
