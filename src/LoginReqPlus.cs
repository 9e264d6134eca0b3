/*
 * Sends a LoginPlus request carrying the AuthReqParameterPlus packet from the constructor as its
 * single parameter under code 200. LoginReqPlus_2 builds on this class.
 */
namespace Briletro
{
	public class LoginReqPlus : RequestPacketBase
	{
		public LoginReqPlus(AuthReqParameterPlus auth)
		{
			this.AuthParam = auth;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.LoginPlus;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(200);
			writer.WriteParameterPacket(this.AuthParam);
		}
		public AuthReqParameterPlus AuthParam;
	}
}
