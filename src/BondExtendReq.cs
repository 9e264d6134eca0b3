/*
 * Sends a single string identifier under parameter code 200 with the BondExtend request code; code
 * 200 also carries Identifier in the gacha and store purchase requests.
 */
namespace Briletro
{
	public class BondExtendReq : RequestPacketBase
	{
		public string identifier;

		public BondExtendReq(string identifier)
		{
			this.identifier = identifier;
		}
		
		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondExtend;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(200);         
			writer.WriteString(identifier);
		}
	}
}
