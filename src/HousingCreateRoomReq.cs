/*
 * Sends a HousingCreateRoom request whose only parameter, under code 0, is the CreateRoom packet,
 * which the caller assigns after construction because the constructor leaves it unset.
 */
namespace Briletro
{
	public class HousingCreateRoomReq : RequestPacketBase
	{
		public HousingCreateRoomReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingCreateRoom;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteParameterPacket(this.CreateRoom);
		}
		public HousingEditRoomParameter CreateRoom;
	}
}
