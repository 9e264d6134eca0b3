/*
 * Sends a parameterless JobList request: the request code followed by a parameter count of zero.
 */
namespace Briletro
{
	public class JobListReq : RequestPacketBase
	{
		public JobListReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.JobList;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
