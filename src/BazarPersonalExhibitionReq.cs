/*
 * Requests the BazarPersonalExhibition code with an empty parameter list; the constructor sets
 * nothing and Write sends no fields.
 */
namespace Briletro
{
	public class BazarPersonalExhibitionReq : RequestPacketBase
	{
		public BazarPersonalExhibitionReq()
		{
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarPersonalExhibition;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
