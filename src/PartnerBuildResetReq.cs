/*
 * Sends a parameterless PartnerBuildReset request: the request code followed by a parameter count
 * of zero.
 */
namespace Briletro
{
	public class PartnerBuildResetReq : RequestPacketBase
	{
		public PartnerBuildResetReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerBuildReset;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
