// Stands in for the missing grade-choice tool of the setting window: shows the grade list on the room copy, unlocks a locked choice for coins, and writes the chosen one back to the copy
namespace Briletro
{
	public class HousingRoomToolSelecSize : HousingRoomToolOperator
	{
		private enum StateId { Select, UnlockConfirm, UnlockWait, Report, End }

		/// <summary>
		/// Select waits for pointer events; UnlockConfirm, UnlockWait and Report always lead back
		/// to Select, and only End leaves, through FinishEditOperation after the switch.
		/// </summary>
		private StateId _state;
		/// <summary>
		/// Item id of the locked choice being unlocked; set only when a locked choice is pressed.
		/// </summary>
		private int _unlockItemId;
		private HousingFlagUnLockEvent _reply;
		private RoomingEditController _controller;

		/// <summary>
		/// Virtual, so a subclass can show another list through the same unlock flow.
		/// </summary>
		protected virtual LegacyUIRoomingEditSelection.ListId ListId { get { return LegacyUIRoomingEditSelection.ListId.RoomGrade; } }
		// 解放確認の題 (選択ウインドウの題と同じ)
		protected virtual int TitleId { get { return 2100; } }

		// 設定ウインドウを閉じて選択リストと説明を出す
		public override void Reset(RoomingEditController controller)
		{
			_reply = null;
			_controller = controller;
			_state = StateId.Select;
			controller.Selection.SwitchSelection(ListId);
			controller.BeginEditOperation(this, RoomingEditTarget.Selection | RoomingEditTarget.Aux);
		}

		public override bool Operate(RoomingEditController controller)
		{
			// Looked up before the switch but used only in UnlockConfirm and UnlockWait, where
			// _unlockItemId was set by the press that led there.
			RoomingUnlockHolder.IChoiceData choice = controller.Unlock.Choices.FindChoice(_unlockItemId);
			switch (_state)
			{
			case StateId.Select:
				return false;
			case StateId.UnlockConfirm:
				int result = controller.Popup.ObserveConfirm();
				if (result == UIPopupWindow.NONE) return false;
				if (result != UIPopupWindow.YES)
				{
					_state = StateId.Select;
				}
				else if (controller.GetHousingCoin() < choice.unlockCost)
				{
					// Coins are checked before sending: with 300 coins against an unlock cost of
					// 500 this branch shows the reject popup and sends no request.
					controller.Popup.ShowSelItemUnlockReject(TitleId);
					_state = StateId.Report;
				}
				else
				{
					controller.RequestUnlockFlag(choice.unlockId);
					_state = StateId.UnlockWait;
				}
				return false;
			case StateId.UnlockWait:
				if (_reply == null) return false;
				if (_reply.Result)
				{
					// The choice is unlocked locally only after the server agrees.
					controller.UnlockItem(_unlockItemId);
					controller.Popup.ShowSelItemUnlockReport(TitleId, choice.itemName);
				}
				else
				{
					controller.Popup.ShowAlert_HousingFlagUnLockEvent(_reply.Result);
				}
				// Cleared so a later unlock waits for its own reply.
				_reply = null;
				_state = StateId.Report;
				return false;
			case StateId.Report:
				// Closing the report goes back to the list rather than ending the tool.
				if (controller.Popup.ObserveConfirm() != UIPopupWindow.NONE) _state = StateId.Select;
				return false;
			}
			// 設定ウインドウを開き直すとき部屋のコピーが反映される
			controller.FinishEditOperation(RoomingEditTarget.Setting);
			return true;
		}

		public override void Cancel(object param)
		{
			if (_state == StateId.Select)
			{
				_state = StateId.End;
			}
		}

		// 選択肢を押すと説明を出し、鍵付きなら解放を尋ねる。OK は鍵付きの選択肢では受けない
		public override void OnPointerUp(object sender, HousingRoomPointerEvent.EventArgs param)
		{
			// Pointer events are ignored while a popup or request is pending.
			if (_state != StateId.Select) return;
			if (param.EventType == HousingRoomPointerEvent.EventArgs.Type.PointerUpItem)
			{
				LegacyUIRoomingViewItemMisc.ChoiceItem item = param.Param as LegacyUIRoomingViewItemMisc.ChoiceItem;
				if (item == null) return;
				_controller.SetChoiceItemComment(item);
				// An unlocked choice only updates the comment and leaves the tool in Select.
				if (!_controller.Unlock.Choices.IsLocked(item.itemId)) return;
				_unlockItemId = item.itemId;
				RoomingUnlockHolder.IChoiceData choice = _controller.Unlock.Choices.FindChoice(_unlockItemId);
				_controller.Popup.ShowSelItemUnlockConfirm(TitleId, choice.unlockCost, choice.itemName);
				_state = StateId.UnlockConfirm;
				return;
			}
			// Any other pointer event, such as a different window button, ends the tool without
			// writing back; OK runs the write-back for the temporary room first.
			if (param.Button == HousingRoomPointerEvent.WindowButtonId.Ok)
			{
				LegacyUIRoomingEditSelection selection = _controller.Selection;
				// OK with a locked item focused is ignored and the tool stays in Select.
				if (_controller.Unlock.Choices.IsLocked(LegacyUIRoomingEditSelection.ListItem_to_ItemId(selection.FocusListId, selection.FocusItemNo))) return;
				_controller.WritebackRoomDetailToUISelection(_controller.TmpRoomId);
			}
			_state = StateId.End;
		}

		public override void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
			HousingFlagUnLockEvent reply = param.Packet as HousingFlagUnLockEvent;
			// Only unlock replies received during UnlockWait are kept.
			if (reply != null && _state == StateId.UnlockWait)
			{
				_reply = reply;
			}
		}
	}
}
