/*
 * Sends a HousingReplaceRoom request that names two rooms, each by a floor and a number, as four
 * one-byte parameters.
 */
namespace Briletro
{
	public class HousingReplaceRoomReq : RequestPacketBase
	{
		public HousingReplaceRoomReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingReplaceRoom;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			// Codes 0 and 1 carry the first room's floor and number, and codes 2 and 3 carry the
			// second's, written in that fixed order.
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(0);
			writer.WriteByte(this.Floor1);
			writer.WriteParameterCode(1);
			writer.WriteByte(this.Number1);
			writer.WriteParameterCode(2);
			writer.WriteByte(this.Floor2);
			writer.WriteParameterCode(3);
			writer.WriteByte(this.Number2);
		}
		public byte Floor1;

		public byte Number1;

		public byte Floor2;

		public byte Number2;
	}
}
