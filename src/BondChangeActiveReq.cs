/*
 * Switches the active bond by sending BondID as an int under parameter code 0.
 */
namespace Briletro
{
	public class BondChangeActiveReq : RequestPacketBase
	{
		public int BondID;
		public BondChangeActiveReq(int bondid)
		{
			BondID = bondid;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondChangeActive;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			// This request numbers its parameter from 0, not from 1 as some other bond requests
			// do, so the code must stay as written.
			writer.WriteParameterCode(0);         writer.WriteInt(BondID);

		}
	}
}
