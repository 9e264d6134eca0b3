/*
 * Builds a request with no parameters: Write emits the GetSurpriseItemPresent code followed by a
 * parameter count of zero.
 */
namespace Briletro
{
	public class GetSurpriseItemPresentReq : RequestPacketBase
	{
		public GetSurpriseItemPresentReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.GetSurpriseItemPresent;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
