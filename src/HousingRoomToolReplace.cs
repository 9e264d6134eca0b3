// Stands in for the missing room-replace tool: veils the rooms the focused room cannot trade places with, lets the player pick one, confirms, sends the swap and reports
namespace Briletro
{
	public class HousingRoomToolReplace : HousingRoomToolOperator
	{
		private enum StateId { Pick, Confirm, Wait, Report, End }

		/// <summary>
		/// Pick waits for a room icon press, Confirm for the swap popup, Wait for the server,
		/// Report for the result popup; End exits through the cleanup after the switch.
		/// </summary>
		private StateId _state;
		private int _srcRoomId;
		private int _dstRoomId;
		private HousingReplaceRoomEvent _reply;
		/// <summary>
		/// Kept from Reset because the pointer callbacks get no controller.
		/// </summary>
		private RoomingEditController _controller;

		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			_controller = controller;
			_srcRoomId = controller.FocusRoomId;
			controller.SetAuxiliaryTextReplace();
			// The veil stays on in every state, including a declined confirm that returns to Pick,
			// and is cleared only in the shared cleanup.
			controller.VeilUnreplacableUIRoomsIcon(_srcRoomId);
			controller.BeginEditOperation(this, LegacyUIRoomingEditPalette.ToolId.Replace, RoomingEditTarget.Aux);
			_state = StateId.Pick;
		}

		public override bool Operate(RoomingEditController controller)
		{
			switch (_state)
			{
			case StateId.Pick:
				return false;
			case StateId.Confirm:
				int result = controller.Popup.ObserveConfirm();
				if (result == UIPopupWindow.NONE) return false;
				if (result == UIPopupWindow.YES)
				{
					controller.RequestSwapRoom(_srcRoomId, _dstRoomId);
					_state = StateId.Wait;
				}
				else
				{
					_state = StateId.Pick;
				}
				return false;
			case StateId.Wait:
				if (_reply == null) return false;
				if (_reply.Result == HousingEditResult.Success)
				{
					controller.SwapRoom(_srcRoomId, _dstRoomId);
					controller.Popup.ShowRoomReplaceReport();
				}
				else
				{
					controller.Popup.ShowAlert_HousingReplaceRoomEvent(_reply.Result);
				}
				_state = StateId.Report;
				return false;
			case StateId.Report:
				if (controller.Popup.ObserveConfirm() == UIPopupWindow.NONE) return false;
				break;
			}
			// Reached from Report once its popup closes and from End after a cancel in Pick.
			controller.ClearUIRoomsIconVeil();
			controller.FinishEditOperation(RoomingEditTarget.None);
			controller.Palette.ClearFocusTool();
			return true;
		}

		public override void Cancel(object param)
		{
			if (_state == StateId.Pick)
			{
				_state = StateId.End;
			}
		}

		public override void OnPointerUp(object sender, HousingRoomPointerEvent.EventArgs param)
		{
			LegacyUIRoomingViewItem icon = param.Param as LegacyUIRoomingViewItem;
			if (_state != StateId.Pick || icon == null) return;
			RoomingEditData src = _controller.FindRoomDetail(_srcRoomId);
			RoomingEditData dst = _controller.FindRoomDetail(icon.itemId);
			// Presses on the source room, on unknown ids or on rooms canReplace rejects are
			// ignored, so the tool stays in Pick.
			if (dst == null || dst.RoomId == _srcRoomId || !canReplace(src, dst)) return;
			_dstRoomId = dst.RoomId;
			_controller.Popup.ShowRoomReplaceConfirm(_srcRoomId, _dstRoomId);
			_state = StateId.Confirm;
		}

		// VeilUnreplacableUIRoomsIcon がベールを掛けない部屋か
		private static bool canReplace(RoomingEditData src, RoomingEditData dst)
		{
			// Entrance counts only for a room that is not empty; a non-empty floor-1 entrance may
			// swap only with floor-1 rooms.
			bool srcEntrance = !src.IsEmpty && src.Entrance;
			bool dstEntrance = !dst.IsEmpty && dst.Entrance;
			if (src.Floor == 1)
			{
				// An empty floor-1 room may take only a non-empty, non-entrance room on floor 1 or
				// below.
				if (src.IsEmpty) return !(dst.IsEmpty || dst.Entrance || dst.Floor > 1);
				return !srcEntrance || dst.Floor == 1;
			}
			// Above floor 1, an empty room pairs only with an empty room or an entrance, and a
			// non-empty one only if neither side is an entrance.
			if (src.IsEmpty) return dst.IsEmpty || dst.Entrance;
			return !srcEntrance && !dstEntrance;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingReplaceRoomEvent reply = param.Packet as HousingReplaceRoomEvent;
			if (reply != null && _state == StateId.Wait)
			{
				_reply = reply;
			}
		}
	}
}
