// Stands in for the missing entrance tool: veils the rooms that cannot be the entrance, lets the player pick one, confirms, sends it as the new entrance and reports
namespace Briletro
{
	/// <summary>
	/// Reset marks ineligible rooms and enters Pick. A pointer-up on an eligible room opens
	/// Confirm, yes sends the request and enters Wait, and the reply leads to Report. Cancel during
	/// Pick jumps to End. Operate returns true once the tool is done, after clearing the marks and
	/// the palette focus.
	/// </summary>
	public class HousingRoomToolEntrance : HousingRoomToolOperator
	{
		private enum StateId { Pick, Confirm, Wait, Report, End }

		private StateId _state;
		private int _roomId;
		private HousingCreateRoomEvent _reply;
		/// <summary>
		/// Kept from Reset because the pointer callback receives no controller.
		/// </summary>
		private RoomingEditController _controller;

		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			_controller = controller;
			controller.SetAuxiliaryTextEntrance();
			controller.VeilNoEntranceUIRoomsIcon();
			controller.BeginEditOperation(this, LegacyUIRoomingEditPalette.ToolId.Entrance, RoomingEditTarget.Aux);
			_state = StateId.Pick;
		}

		public override bool Operate(RoomingEditController controller)
		{
			switch (_state)
			{
			case StateId.Pick:
				// Picking happens in OnPointerUp, so Operate only waits here.
				return false;
			case StateId.Confirm:
				int result = controller.Popup.ObserveConfirm();
				if (result == UIPopupWindow.NONE) return false;
				if (result == UIPopupWindow.YES)
				{
					controller.PrepareRoomDetailForTemporary(_roomId);
					controller.RequestChangeEntranceRoom();
					_state = StateId.Wait;
				}
				else
				{
					// Answering no returns to Pick, so another room can be chosen without leaving
					// the tool.
					_state = StateId.Pick;
				}
				return false;
			case StateId.Wait:
				if (_reply == null || _reply.Result == HousingEditResult.WaitNextPacket) return false;
				if (_reply.Result == HousingEditResult.Success)
				{
					// The entrance moves on the client only after the server reports Success.
					controller.SetEntrance(_roomId);
					controller.Popup.ShowRoomEntranceReport();
				}
				else
				{
					controller.Popup.ShowAlert_HousingCreateRoomEvent(_reply.Result);
				}
				_state = StateId.Report;
				return false;
			// Report and End both fall through to the shared cleanup: End at once, and Report
			// after its popup is answered.
			case StateId.Report:
				if (controller.Popup.ObserveConfirm() == UIPopupWindow.NONE) return false;
				break;
			}
			controller.ClearUIRoomsIconVeil();
			controller.FinishEditOperation(RoomingEditTarget.None);
			controller.Palette.ClearFocusTool();
			return true;
		}

		public override void Cancel(object param)
		{
			// Cancel is ignored once a room is chosen, so a pending request or open popup is never
			// left behind.
			if (_state == StateId.Pick)
			{
				_state = StateId.End;
			}
		}

		// 入口にできるのは1階の、入口でない空きでない部屋 (VeilNoEntranceUIRoomsIcon と同じ条件)
		public override void OnPointerUp(object sender, HousingRoomPointerEvent.EventArgs param)
		{
			LegacyUIRoomingViewItem icon = param.Param as LegacyUIRoomingViewItem;
			if (_state != StateId.Pick || icon == null) return;
			RoomingEditData detail = _controller.FindRoomDetail(icon.itemId);
			// A non-empty room on floor 1 that is not the entrance passes. The same room on floor
			// 2 is ignored, and the state stays Pick.
			if (detail == null || detail.IsEmpty || detail.Entrance || detail.Floor > 1) return;
			_roomId = detail.RoomId;
			_controller.Popup.ShowRoomEntranceConfirm(_roomId);
			_state = StateId.Confirm;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingCreateRoomEvent reply = param.Packet as HousingCreateRoomEvent;
			if (reply != null && _state == StateId.Wait)
			{
				_reply = reply;
			}
		}
	}
}
