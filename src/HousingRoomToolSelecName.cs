// Stands in for the missing name-input tool of the setting window: asks for the room name, rejects an empty or NG name, and writes it to the room copy
namespace Briletro
{
	public class HousingRoomToolSelecName : HousingRoomToolOperator
	{
		private enum StateId { Input, Report }

		private StateId _state;

		// 入力中は設定ウインドウを閉じておく
		public override void Reset(RoomingEditController controller)
		{
			controller.BeginEditOperation(this, RoomingEditTarget.None);
			controller.Popup.ShowRoomNameInput(controller.FindRoomDetail(controller.TmpRoomId).Name);
			_state = StateId.Input;
		}

		public override bool Operate(RoomingEditController controller)
		{
			RoomingEditData tmp = controller.FindRoomDetail(controller.TmpRoomId);
			if (_state == StateId.Report)
			{
				if (controller.Popup.ObserveConfirm() == UIPopupWindow.NONE) return false;
				controller.Popup.ShowRoomNameInput(tmp.Name);
				_state = StateId.Input;
				return false;
			}
			string text;
			int result = controller.Popup.ObserveConfirmText(out text);
			if (result == UIPopupWindow.NONE) return false;
			if (result != UIPopupWindow.NO)
			{
				if (string.IsNullOrEmpty(text))
				{
					controller.Popup.ShowRoomNameEmptyReject();
					_state = StateId.Report;
					return false;
				}
				if (!NgWord.CheckNgWord(text))
				{
					controller.Popup.ShowRoomNameNgReject();
					_state = StateId.Report;
					return false;
				}
				controller.SetRoomNameOfDetail(tmp, text);
			}
			// 設定ウインドウを開き直すとき新しい名前が反映される
			controller.FinishEditOperation(RoomingEditTarget.Setting);
			return true;
		}
	}
}
