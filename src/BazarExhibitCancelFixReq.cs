/*
 * Sends the BazarExhibitCancelFix request code with a parameter count of zero, so the message
 * carries no fields at all.
 */
namespace Briletro
{
	public class BazarExhibitCancelFixReq : RequestPacketBase
	{
		public BazarExhibitCancelFixReq()
		{
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarExhibitCancelFix;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
