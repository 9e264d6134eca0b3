/*
 * Sends a Login2 request with four constructor values: the auth packet under code 200, the client
 * network version under 2, the shop language as an int under 3 and the support language string
 * under 4.
 */
namespace Briletro
{
	public class LoginReq2 : RequestPacketBase
	{
		public LoginReq2(AuthReqParameter auth, int clientNetworkVersion, ShopLanguageEnum shopLanguage, string supportLanguage)
		{
			this.AuthParam = auth;
			this.ClientNetworkVersion = clientNetworkVersion;
			this.ShopLanguage = shopLanguage;
			this.SupportLanguage = supportLanguage;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Login2;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			// No parameter uses code 1; the codes go out as 200, 2, 3 and 4, in that order.
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(200);
			writer.WriteParameterPacket(this.AuthParam);
			writer.WriteParameterCode(2);
			writer.WriteInt(this.ClientNetworkVersion);
			writer.WriteParameterCode(3);
			writer.WriteInt((int)this.ShopLanguage);
			writer.WriteParameterCode(4);
			writer.WriteString(this.SupportLanguage);
		}
		public AuthReqParameter AuthParam;
		public int ClientNetworkVersion;
		public ShopLanguageEnum ShopLanguage;
		public string SupportLanguage;
	}
}
