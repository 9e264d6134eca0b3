/*
 * Sends a HousingDeleteRoom request carrying RoomId as one int parameter under code 0; the caller
 * assigns RoomId after construction.
 */
namespace Briletro
{
	public class HousingDeleteRoomReq : RequestPacketBase
	{
		public HousingDeleteRoomReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingDeleteRoom;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.RoomId);
		}
		public int RoomId;
	}
}
