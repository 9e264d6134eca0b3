/*
 * Sends a HousingCreateRoomWithFixEdit request with two parameters: the CreateRoom packet under
 * code 0 and FixEditPacketNum as one byte under code 1. The caller assigns both fields after
 * construction.
 */
namespace Briletro
{
	public class HousingCreateRoomWithFixEditReq : RequestPacketBase
	{
		public HousingCreateRoomWithFixEditReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingCreateRoomWithFixEdit;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			writer.WriteParameterPacket(this.CreateRoom);
			writer.WriteParameterCode(1);
			writer.WriteByte(this.FixEditPacketNum);
		}
		public HousingEditRoomParameter CreateRoom;

		public byte FixEditPacketNum;
	}
}
