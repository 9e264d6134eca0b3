/*
 * Sets a bond's recruitment posting, sending the bond ID under code 1, the recruitment type under
 * code 2 and the message under code 3.
 */
namespace Briletro
{
	public class BondRecruitmentReq : RequestPacketBase
	{
		public int BondId;
		public BondRecruitmentType ReqType;
		public string Message;

		public BondRecruitmentReq(int _bondId, BondRecruitmentType _reqType, string _message)
		{
			BondId = _bondId;
			ReqType = _reqType;
			Message = _message;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondRecruitment;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(1);         writer.WriteInt(BondId);
			// The enum is narrowed to one byte, so only values 0 to 255 go out unchanged.
			writer.WriteParameterCode(2);         writer.WriteByte((byte)ReqType);
			writer.WriteParameterCode(3);         writer.WriteString(Message);
		}
	}
}
