// Stands in for the missing room-create tool: confirms the room being made (the temporary slot), sends it, and reports the server's answer
namespace Briletro
{
	/// <summary>
	/// Reset prepares the temporary room and shows its confirm popup. Operate then moves through
	/// Confirm, Wait and Report, and returning true ends the tool. OnPacketReceive feeds the
	/// server's reply in.
	/// </summary>
	public class HousingRoomToolCreate : HousingRoomToolOperator
	{
		// 部屋数の上限で拡張をすすめるか (LegacyUIRoomingPopup.ShowRoomOverlimitReport が見る)。拡張はまだ呼ばれない
		public static bool call_room_expand;

		private enum StateId { Confirm, Wait, Report }

		private StateId _state;
		private HousingCreateRoomEvent _reply;

		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			controller.PrepareRoomDetailForTemporary(controller.FocusRoomId);
			controller.Popup.ShowRoomCreateConfirm(controller.FindRoomDetail(controller.TmpRoomId));
			_state = StateId.Confirm;
		}

		public override bool Operate(RoomingEditController controller)
		{
			switch (_state)
			{
			case StateId.Confirm:
				int result = controller.Popup.ObserveConfirm();
				if (result == UIPopupWindow.NONE) return false;
				// Any answer other than yes ends the tool at once without sending anything.
				if (result != UIPopupWindow.YES) return true;
				controller.RequestCreateRoom();
				_state = StateId.Wait;
				return false;
			case StateId.Wait:
				// 分割されて届く間は待つ
				if (_reply == null || _reply.Result == HousingEditResult.WaitNextPacket) return false;
				// Only Success asks the server for the rooms again. Any other final result shows
				// an alert for that result.
				if (_reply.Result == HousingEditResult.Success)
				{
					controller.Popup.ShowRoomCreateReport();
					controller.RequestRoomsData();
				}
				else
				{
					controller.Popup.ShowAlert_HousingCreateRoomEvent(_reply.Result);
				}
				_state = StateId.Report;
				return false;
			}
			// Reached only in Report: the tool ends once the report or alert popup is answered.
			return controller.Popup.ObserveConfirm() != UIPopupWindow.NONE;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingCreateRoomEvent reply = param.Packet as HousingCreateRoomEvent;
			// Replies arriving outside Wait are ignored. Each accepted reply overwrites the
			// previous one, so only the latest result is judged.
			if (reply != null && _state == StateId.Wait)
			{
				_reply = reply;
			}
		}
	}
}
