/*
 * Requests the character list by sending the authentication parameter packet under code 200 as the
 * only parameter.
 */
namespace Briletro
{
	public class CharacterListReq : RequestPacketBase
	{
		public AuthReqParameter AuthParam;

		public CharacterListReq(AuthReqParameter auth)
		{
			AuthParam = auth;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.CharacterList;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(200);		writer.WriteParameterPacket(AuthParam);
		}
	}
}
