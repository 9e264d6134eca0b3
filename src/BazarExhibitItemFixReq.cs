/*
 * Writes only the BazarExhibitItemFix request code and a zero parameter count; no fields are sent.
 */
namespace Briletro
{
	public class BazarExhibitItemFixReq : RequestPacketBase
	{
		public BazarExhibitItemFixReq()
		{
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarExhibitItemFix;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
