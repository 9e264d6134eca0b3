/*
 * Sends a LoginPlus2 request with the same four-parameter layout as LoginReq2 but with an
 * AuthReqParameterPlus packet: auth under code 200, client network version under 2, shop language
 * under 3 and the support language string under 4.
 */
namespace Briletro
{
	public class LoginReqPlus2 : RequestPacketBase
	{
		public LoginReqPlus2(AuthReqParameterPlus auth, int clientNetworkVersion, ShopLanguageEnum shopLanguage, string supportLanguage)
		{
			this.AuthParam = auth;
			this.ClientNetworkVersion = clientNetworkVersion;
			this.ShopLanguage = shopLanguage;
			this.SupportLanguage = supportLanguage;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.LoginPlus2;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(200);
			writer.WriteParameterPacket(this.AuthParam);
			writer.WriteParameterCode(2);
			writer.WriteInt(this.ClientNetworkVersion);
			writer.WriteParameterCode(3);
			// The shop language enum is widened to an int before it is written.
			writer.WriteInt((int)this.ShopLanguage);
			writer.WriteParameterCode(4);
			writer.WriteString(this.SupportLanguage);
		}
		public AuthReqParameterPlus AuthParam;
		public int ClientNetworkVersion;
		public ShopLanguageEnum ShopLanguage;
		public string SupportLanguage;
	}
}
