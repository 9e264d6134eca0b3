/*
 * Extends LoginReq and keeps the Login request code, but writes two parameters: the inherited auth
 * packet under code 200, then the client network version under code 2.
 */
namespace Briletro
{
	public class LoginReq_2 : LoginReq
	{
		public LoginReq_2(AuthReqParameter auth, int clientNetworkVersion) : base(auth)
		{
			this.ClientNetworkVersion = clientNetworkVersion;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Login;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(200);
			// Print runs on the auth packet after its parameter code is written and before the
			// packet itself.
			this.AuthParam.Print();
			writer.WriteParameterPacket(this.AuthParam);
			writer.WriteParameterCode(2);
			writer.WriteInt(this.ClientNetworkVersion);
		}
		public int ClientNetworkVersion;
	}
}
