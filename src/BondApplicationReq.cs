/*
 * Submits an application to a bond, writing BondId as an int under code 1 and the message text as
 * a string under code 2.
 */
namespace Briletro
{
	public class BondApplicationReq : RequestPacketBase
	{
		public int BondId;
		public string Message;

		public BondApplicationReq(int _bondId, string _message)
		{
			BondId = _bondId;
			Message = _message;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondApplication;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(1);         writer.WriteInt(BondId);
			writer.WriteParameterCode(2);         writer.WriteString(Message);
		}
	}
}
