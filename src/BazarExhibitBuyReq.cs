/*
 * Builds the request that buys one bazaar listing, serialized as the BazarExhibitBuy request code
 * plus a single parameter 1 carrying ExhibitID as a long.
 */
namespace Briletro
{
	public class BazarExhibitBuyReq : RequestPacketBase
	{
		public long ExhibitID;

		public BazarExhibitBuyReq(long exhibitID)
		{
			ExhibitID = exhibitID;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarExhibitBuy;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);	writer.WriteLong(ExhibitID);

		}
	}
}
