/*
 * Sends a PartnerLimitBreak request whose single parameter, under code 0, is the one cost packet
 * chosen at construction and stored as costItem.
 */
namespace Briletro
{
	public class PartnerBuildUpLimitBreakReq : RequestPacketBase
	{
		public PartnerBuildUpLimitBreakReq(PartnerBuildUpCostParameter selectItem)
		{
			this.costItem = selectItem;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerLimitBreak;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteParameterPacket(this.costItem);
		}
		public PartnerBuildUpCostParameter costItem;
	}
}
