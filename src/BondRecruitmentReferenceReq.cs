/*
 * Writes the BondRecruitmentReference request code and a zero parameter count; the request carries
 * no fields.
 */
namespace Briletro
{
	public class BondRecruitmentReferenceReq : RequestPacketBase
	{
		public BondRecruitmentReferenceReq()
		{
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondRecruitmentReference;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
