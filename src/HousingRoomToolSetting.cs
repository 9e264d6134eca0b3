// Stands in for the missing room-setting tool: opens the setting window on a copy of the focused room (the HousingRoomToolSelec* tools pushed from it change grade, BGM and name), then confirms, sends and reports
namespace Briletro
{
	public class HousingRoomToolSetting : HousingRoomToolOperator
	{
		private enum StateId { None, Edit, Confirm, Wait, Report, End }

		/// <summary>
		/// None ends at once, Edit waits on the setting window, Confirm on the popup, Wait on the
		/// server, Report on the result popup; Report and End finish through the cleanup after the
		/// switch.
		/// </summary>
		private StateId _state;
		/// <summary>
		/// Fixed at Reset, so the request and the final copy target this room whatever FocusRoomId
		/// becomes later.
		/// </summary>
		private int _roomId;
		private HousingCreateRoomEvent _reply;
		private RoomingEditController _controller;

		// 空き部屋は設定できない (作成ツールで設定する)
		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			_controller = controller;
			_roomId = controller.FocusRoomId;
			RoomingEditData detail = controller.FindRoomDetail(_roomId);
			if (detail == null || detail.IsEmpty)
			{
				_state = StateId.None;
				return;
			}
			// Edits go to the temporary copy, so the real room is untouched until the server
			// accepts the change.
			controller.PrepareRoomDetailForTemporary(_roomId);
			controller.BeginEditOperation(this, LegacyUIRoomingEditPalette.ToolId.Setting, RoomingEditTarget.Setting);
			_state = StateId.Edit;
		}

		public override bool Operate(RoomingEditController controller)
		{
			switch (_state)
			{
			// Nothing was begun, so no cleanup is run.
			case StateId.None:
				return true;
			case StateId.Edit:
				return false;
			case StateId.Confirm:
				int result = controller.Popup.ObserveConfirm();
				if (result == UIPopupWindow.NONE) return false;
				if (result == UIPopupWindow.YES)
				{
					controller.RequestSettingRoom(_roomId);
					_state = StateId.Wait;
				}
				else
				{
					// Declining returns to the window with the copy's edits still in place.
					_state = StateId.Edit;
				}
				return false;
			case StateId.Wait:
				// A WaitNextPacket reply keeps the tool waiting for a further reply.
				if (_reply == null || _reply.Result == HousingEditResult.WaitNextPacket) return false;
				if (_reply.Result == HousingEditResult.Success)
				{
					// Only on success is the temporary room copied over the real one; on failure
					// the real room keeps its old settings.
					controller.CopyRoom(controller.TmpRoomId, _roomId);
					controller.Popup.ShowRoomSettingReport();
				}
				else
				{
					controller.Popup.ShowAlert_HousingCreateRoomEvent(_reply.Result);
				}
				_state = StateId.Report;
				return false;
			case StateId.Report:
				if (controller.Popup.ObserveConfirm() == UIPopupWindow.NONE) return false;
				break;
			}
			controller.FinishEditOperation(RoomingEditTarget.None);
			controller.Palette.ClearFocusTool();
			return true;
		}

		public override void Cancel(object param)
		{
			if (_state == StateId.Edit)
			{
				_state = StateId.End;
			}
		}

		// 設定ウインドウの OK で確認へ、それ以外のボタンでやめる
		public override void OnPointerUp(object sender, HousingRoomPointerEvent.EventArgs param)
		{
			// Only window buttons pressed while editing count; item presses are ignored here.
			if (_state != StateId.Edit || param.EventType != HousingRoomPointerEvent.EventArgs.Type.PointerUpWinButton) return;
			if (param.Button != HousingRoomPointerEvent.WindowButtonId.Ok)
			{
				_state = StateId.End;
				return;
			}
			_controller.Popup.ShowRoomSettingConfirm(_controller.FindRoomDetail(_controller.TmpRoomId));
			_state = StateId.Confirm;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingCreateRoomEvent reply = param.Packet as HousingCreateRoomEvent;
			// Only replies received during Wait are kept.
			if (reply != null && _state == StateId.Wait)
			{
				_reply = reply;
			}
		}
	}
}
