namespace Briletro
{
	/// <summary>
	/// Sort popup for the lottery shop's tickets; the labels follow LotteryShopTicketSortType.
	/// </summary>
	public class LegacyUISortFilterLotteryShopTicket
	{
		private FieldMessageResource _message;
		private LegacyUISortFilterPopup _popup;
		private int _createdText;

		public LegacyUISortFilterLotteryShopTicket(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_message = message;
			_popup = new LegacyUISortFilterPopup(type, uiCanvas, message, uiCreator);
		}

		public void Destroy()
		{
			if (null != _popup)
			{
				_popup.Destroy();
				_popup = null;
			}
			_message = null;
		}

		public void Update() { _popup.Update(); }
		public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType() { return _popup.GetPushedButtonType(); }
		public bool IsActive() { return _popup.IsActive(); }
		public void SetEnableControl(bool b) { _popup.SetEnabled(b); }
		public void RestoreSelectedIndex() { _popup.RestoreSelectedIndex(); }

		public void Open()
		{
			_popup.UpdateItemList();
			_popup.StartOpenAnimation();
		}

		public void Close()
		{
			_popup.StartCloseAnimation();
		}

		public int GetSelectedType() { return _popup.GetSelectedType(); }
		public void SetSelectedIndexByTag(int tag) { _popup.SetSelectedIndexByTag(tag); }

		public void CreateLotteryShopTicketSortText()
		{
			// Built once; later calls keep the entries in place.
			if (_createdText != 0) return;
			_createdText = 1;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			for (int i = 0; i < (int)LotteryShopTicketSortType.Max; ++i)
			{
				_popup.AddSortFilter(i, _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_TICKET_PURCHASE_TIME_ASC + i));
			}
		}
	}
}
