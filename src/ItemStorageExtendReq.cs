/*
 * Sends an ItemStorageExtend request carrying the Identifier string from the constructor as its
 * single parameter, under code 200 rather than 0.
 */
namespace Briletro
{
	public class ItemStorageExtendReq : RequestPacketBase
	{
		public ItemStorageExtendReq(string identifier)
		{
			this.Identifier = identifier;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ItemStorageExtend;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(200);
			writer.WriteString(this.Identifier);
		}
		public string Identifier;
	}
}
