// Stands in for the missing room-remove tool: asks to confirm, sends the delete for the focused room, and reports the server's answer
namespace Briletro
{
	public class HousingRoomToolRemove : HousingRoomToolOperator
	{
		private enum StateId { Confirm, Wait, Report }

		/// <summary>
		/// Confirm waits on the yes/no popup, Wait on the server's delete reply, and Report on the
		/// last popup; Reset always leaves it at Confirm or Report.
		/// </summary>
		private StateId _state;
		private HousingDeleteRoomEvent _reply;

		// 入口の部屋は消せない
		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			RoomingEditData detail = controller.FindRoomDetail(controller.FocusRoomId);
			if (detail == null || detail.Entrance)
			{
				controller.Popup.ShowRoomRemoveReject();
				_state = StateId.Report;
				return;
			}
			controller.Popup.ShowRoomRemoveConfirm();
			_state = StateId.Confirm;
		}

		public override bool Operate(RoomingEditController controller)
		{
			switch (_state)
			{
			case StateId.Confirm:
				int result = controller.Popup.ObserveConfirm();
				if (result == UIPopupWindow.NONE) return false;
				// Any answer other than yes ends the tool at once and sends nothing.
				if (result != UIPopupWindow.YES) return true;
				controller.RequestRemoveRoom(controller.FocusRoomId);
				_state = StateId.Wait;
				return false;
			case StateId.Wait:
				// The room is removed locally only after the server reports success; on failure
				// the room list is left as it was and an alert is shown.
				if (_reply == null) return false;
				if (_reply.Result == HousingEditResult.Success)
				{
					controller.RemoveRoom(controller.FocusRoomId);
					controller.Popup.ShowRoomRemoveReport();
				}
				else
				{
					controller.Popup.ShowAlert_HousingDeleteRoomEvent(_reply.Result);
				}
				_state = StateId.Report;
				return false;
			}
			// Only Report reaches here, so the tool ends once its popup is answered.
			return controller.Popup.ObserveConfirm() != UIPopupWindow.NONE;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingDeleteRoomEvent reply = param.Packet as HousingDeleteRoomEvent;
			// Replies are kept only during Wait, so a delete reply at any other time is ignored.
			if (reply != null && _state == StateId.Wait)
			{
				_reply = reply;
			}
		}
	}
}
