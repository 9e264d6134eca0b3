/*
 * Requests the applications for one bond, sending BondId as an int under parameter code 1 after
 * the BondApplicationReference request code.
 */
namespace Briletro
{
	public class BondApplicationReferenceReq : RequestPacketBase
	{
		public int BondId;

		public BondApplicationReferenceReq(int _bondId)
		{
			BondId = _bondId;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondApplicationReference;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);         writer.WriteInt(BondId);
		}
	}
}
