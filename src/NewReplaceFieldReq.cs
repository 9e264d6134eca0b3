/*
 * Sends a NewReplaceField request carrying the map position id from the constructor as a single
 * int parameter, under code 1 rather than 0.
 */
namespace Briletro
{
	public class NewReplaceFieldReq : RequestPacketBase
	{
		public NewReplaceFieldReq(int mapPosId)
		{
			this.MapPosId = mapPosId;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.NewReplaceField;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);
			writer.WriteInt(this.MapPosId);
		}
		public int MapPosId;
	}
}
