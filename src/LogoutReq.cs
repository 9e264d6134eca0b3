/*
 * Sends a parameterless Logout request: the request code followed by a parameter count of zero.
 */
namespace Briletro
{
	public class LogoutReq : RequestPacketBase
	{
		public LogoutReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Logout;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
