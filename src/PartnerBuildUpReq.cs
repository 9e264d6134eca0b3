/*
 * Sends a PartnerBuildUp request whose single parameter, under code 0, is the whole array of cost
 * packets from the constructor.
 */
namespace Briletro
{
	public class PartnerBuildUpReq : RequestPacketBase
	{
		public PartnerBuildUpReq(PartnerBuildUpCostParameter[] selectItems)
		{
			this.costItems = selectItems;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerBuildUp;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			// The array must be non-null because its Length is read; an empty array is passed with
			// a count of zero.
			writer.WriteParameterPacketArray<PartnerBuildUpCostParameter>(this.costItems, 0, this.costItems.Length);
		}
		public PartnerBuildUpCostParameter[] costItems;
	}
}
