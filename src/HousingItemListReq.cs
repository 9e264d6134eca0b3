/*
 * Sends a HousingItemList request with no parameters: just the request code and a parameter count
 * of zero.
 */
namespace Briletro
{
	public class HousingItemListReq : RequestPacketBase
	{
		public HousingItemListReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingItemList;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
