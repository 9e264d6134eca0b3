namespace Briletro
{
	/// <summary>
	/// Sort popup for the lottery shop's tickets; the labels follow LotteryShopTicketSortType.
	/// </summary>
	public class LegacyUISortFilterLotteryShopTicket : LegacyUISortFilterBase
	{
		private int _createdText;

		public LegacyUISortFilterLotteryShopTicket(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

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
