/*
 * Sends the BazarTradeInFix request code followed by a zero parameter count and nothing else.
 */
namespace Briletro
{
	public class BazarTradeInFixReq : RequestPacketBase
	{
		public BazarTradeInFixReq()
		{
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarTradeInFix;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
