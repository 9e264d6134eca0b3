/*
 * Posts to a notice board with three caller-assigned parameters: the board id as an int under code
 * 0, the Text string under code 1 and the SignName flag as a bool under code 2.
 */
namespace Briletro
{
	public class NoticeBoardPostReq : RequestPacketBase
	{
		public NoticeBoardPostReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.NoticeBoardPost;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.NoticeBoardID);
			writer.WriteParameterCode(1);
			writer.WriteString(this.Text);
			writer.WriteParameterCode(2);
			writer.WriteBool(this.SignName);
		}
		public int NoticeBoardID;

		public string Text;

		public bool SignName;
	}
}
