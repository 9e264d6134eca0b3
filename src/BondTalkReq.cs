/*
 * Sends a chat message to a bond: BondId as an int under code 1 and Message as a string under code
 * 10.
 */
namespace Briletro
{
	public class BondTalkReq : RequestPacketBase
	{
		public int BondId;
		public string Message;

		public BondTalkReq(int _bondId, string _message)
		{
			BondId = _bondId;
			Message = _message;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondTalk;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(1);         writer.WriteInt(BondId);
			// The message uses code 10 rather than 2, so the codes here are not consecutive.
			writer.WriteParameterCode(10);        writer.WriteString(Message);
		}
	}
}
