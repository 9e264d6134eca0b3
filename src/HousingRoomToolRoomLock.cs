// Stands in for the missing room-lock tool: switches the entrance room between open to visitors and locked, sends it as a room setting, and reports the server's answer
namespace Briletro
{
	public class HousingRoomToolRoomLock : HousingRoomToolOperator
	{
		private enum StateId { None, Wait, Report }

		private StateId _state;
		private HousingCreateRoomEvent _reply;

		// 入口の部屋の鍵を切り替えて送る (部屋の設定は作成と同じ要求で送る)。入口がなければ何もしない
		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			_state = StateId.None;
			RoomingEditData entrance = controller.FindEntranceRoomDetail();
			if (entrance == null)
			{
				return;
			}
			// The toggle is written to the temporary copy made from the entrance; the entrance's
			// own detail is not changed here. LOCK becomes Free and any other flag becomes LOCK.
			controller.PrepareRoomDetailForTemporary(entrance.RoomId);
			RoomingEditData tmp = controller.FindRoomDetail(controller.TmpRoomId);
			tmp.EnterFlag = entrance.EnterFlag == HousingEnterFlag.LOCK ? HousingEnterFlag.Free : HousingEnterFlag.LOCK;
			controller.RequestSettingRoom(entrance.RoomId);
			_state = StateId.Wait;
		}

		public override bool Operate(RoomingEditController controller)
		{
			switch (_state)
			{
			// None means no entrance was found and nothing was sent, so the tool ends on its first
			// call.
			case StateId.None:
				return true;
			case StateId.Wait:
				// A WaitNextPacket reply keeps the tool waiting for a further reply.
				if (_reply == null || _reply.Result == HousingEditResult.WaitNextPacket) return false;
				if (_reply.Result == HousingEditResult.Success)
				{
					controller.Popup.ShowRoomSettingReport();
					// On success the whole room list is asked for again instead of changing the
					// entrance locally.
					controller.RequestRoomsData();
				}
				else
				{
					controller.Popup.ShowAlert_HousingCreateRoomEvent(_reply.Result);
				}
				_state = StateId.Report;
				return false;
			}
			// Only Report reaches here; the tool ends when its popup is answered.
			return controller.Popup.ObserveConfirm() != UIPopupWindow.NONE;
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
