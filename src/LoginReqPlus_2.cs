/*
 * Extends LoginReqPlus and keeps the same LoginPlus request code. Write replaces the base layout:
 * it writes the inherited auth packet under code 200, then the client network version under code
 * 2.
 */
namespace Briletro
{
	public class LoginReqPlus_2 : LoginReqPlus
	{
		public LoginReqPlus_2(AuthReqParameterPlus auth, int clientNetworkVersion) : base(auth)
		{
			this.ClientNetworkVersion = clientNetworkVersion;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.LoginPlus;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(200);
			writer.WriteParameterPacket(this.AuthParam);
			writer.WriteParameterCode(2);
			writer.WriteInt(this.ClientNetworkVersion);
		}
		public int ClientNetworkVersion;
	}
}
