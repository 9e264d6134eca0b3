/*
 * Sends a Login request whose only parameter is the auth packet given at construction, written
 * under code 200. LoginReq_2 extends this class.
 */
namespace Briletro
{
	public class LoginReq : RequestPacketBase
	{
		public LoginReq(AuthReqParameter auth)
		{
			this.AuthParam = auth;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Login;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(200);
			writer.WriteParameterPacket(this.AuthParam);
		}
		public AuthReqParameter AuthParam;
	}
}
