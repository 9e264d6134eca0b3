/*
 * Sends the BondBuffList request code with a parameter count of zero and no payload.
 */
namespace Briletro
{
	public class BondBuffListReq : RequestPacketBase
	{
		public BondBuffListReq()
		{
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondBuffList;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
