/*
 * Sends a NoticeBoardGetLog request with one int parameter, NoticeBoardID, under code 0; the
 * caller assigns the id after construction.
 */
namespace Briletro
{
	public class NoticeBoardGetLogReq : RequestPacketBase
	{
		public NoticeBoardGetLogReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.NoticeBoardGetLog;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.NoticeBoardID);
		}
		public int NoticeBoardID;
	}
}
