// Stands in for the missing first operation of the room editor: asks for the rooms, lays them out, and when there is no room yet goes on to the create tool
namespace Briletro
{
	public class RoomingOpeStartEditing : HousingRoomToolOperator
	{
		private HousingRoomsDataEvent _reply;

		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			controller.RequestRoomsData();
		}

		public override bool Operate(RoomingEditController controller)
		{
			if (_reply == null) return false;
			controller.StartupRoomingEditor(controller.RoomExpandCount, _reply.roomParameter);
			// 部屋がまだ無ければ最初の部屋 (入口) を作るところから
			if (controller.FindAnyEntranceRoomDetail() == null)
			{
				controller.Editor.AppendNextToolOpe(controller.Palette.GetToolOperator(LegacyUIRoomingEditPalette.ToolId.Create).Operator);
			}
			return true;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingRoomsDataEvent reply = param.Packet as HousingRoomsDataEvent;
			if (reply != null)
			{
				_reply = reply;
			}
		}
	}
}
