/*
 * Sends an ItemStorageNum request with no parameters, writing only the request code and a
 * parameter count of zero.
 */
namespace Briletro
{
	public class ItemStorageNumReq : RequestPacketBase
	{
		public ItemStorageNumReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ItemStorageNum;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(0);
		}
	}
}
