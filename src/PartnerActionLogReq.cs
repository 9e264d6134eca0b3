/*
 * Sends a PartnerActionLog request with two int parameters from the constructor: the partner
 * action id under code 1 and ReqNum under code 2. No parameter uses code 0.
 */
namespace Briletro
{
	public class PartnerActionLogReq : RequestPacketBase
	{
		public PartnerActionLogReq(int PartnerActionId, int ReqNum)
		{
			this.PartnerActionId = PartnerActionId;
			this.ReqNum = ReqNum;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerActionLog;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(1);
			writer.WriteInt(this.PartnerActionId);
			writer.WriteParameterCode(2);
			writer.WriteInt(this.ReqNum);
		}
		public int PartnerActionId;

		public int ReqNum;
	}
}
