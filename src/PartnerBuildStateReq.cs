/*
 * Sends a parameterless request under the PartnerBuildUpValue code, writing only that code and a
 * parameter count of zero.
 */
namespace Briletro
{
	public class PartnerBuildStateReq : RequestPacketBase
	{
		public PartnerBuildStateReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerBuildUpValue;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
