/*
 * Sends a parameterless request under the RoomsData code: just the request code and a parameter
 * count of zero.
 */
namespace Briletro
{
	public class HousingRoomsDataReq : RequestPacketBase
	{
		public HousingRoomsDataReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.RoomsData;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
