// Stands in for the missing login bonus controller: shows each login bonus as a stamp card (its title, message, what it gives and the card's stamps) that a tap or its OK button closes
namespace Briletro
{
	public class LoginBonusController
	{
		public class StampCard
		{
			private UIPopupWindow _popup;
			private bool _tapped;

			public StampCard(string title, string message, string okTitle)
			{
				_popup = UIPopupWindow.createNewPopupWindowWithOK(title, message, okTitle);
				UIGlobal.uiManager.instantiateAndAdd(_popup);
			}

			// 閉じた (タップ済み / OK 押下) か
			public bool getSuspendFlag()
			{
				if (!_tapped && _popup.getResult() != UIPopupWindow.NONE) {
					_tapped = true;
				}
				return _tapped;
			}

			public void OnTap()
			{
				_tapped = true;
			}

			public void Destroy()
			{
				_popup.setDestroyImmediately();
			}
		}

		public StampCard stampCard;

		private FieldMessageResource _message;
		private CharacterManager _characterManager;

		public LoginBonusController(FieldMessageResource message, CharacterManager characterManager)
		{
			_message = message;
			_characterManager = characterManager;
		}

		public void Show(LoginBonusParameter bonus)
		{
			Close();
			// 説明で開くカードには中身がない
			LoginBonusCatalogParameter contents = bonus.Contents ?? new LoginBonusCatalogParameter();
			string text = contents.Message;
			// 貰えるもの: 道具名と数、お金は取引の窓と同じ見出しで
			ItemData item = contents.ItemMstId != 0 ? GlobalData.masterDatas.masterItemData.GetById(contents.ItemMstId) : null;
			if (contents.ItemMstId != 0) text += "\n" + (item != null ? item.name : contents.ItemMstId.ToString()) + " ×" + contents.ItemStack;
			if (contents.Gold != 0) text += "\n" + _message.fieldMessage.GetMessage(1631) + " " + contents.Gold;
			if (contents.Gem != 0) text += "\n" + _message.fieldMessage.GetMessage(1634) + " " + contents.Gem;
			if (contents.CasinoMedal != 0) text += "\nMedal " + contents.CasinoMedal;
			// カードのスタンプ: max 個を columns 個ずつの行に並べ、ログイン日数まで押す
			LoginBonusCardData card = GlobalData.masterDatas.masterLoginBonusCardData.GetById(bonus.CardID);
			for (int i = 0; card != null && i < card.max; i++) {
				text += (i % card.columns == 0 ? "\n" : "") + (i < contents.DaysCount ? "●" : "○");
			}
			stampCard = new StampCard(contents.Title, text, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
		}

		public bool IsClosed()
		{
			return stampCard == null || stampCard.getSuspendFlag();
		}

		public void Close()
		{
			if (stampCard != null) {
				stampCard.Destroy();
				stampCard = null;
			}
		}
	}
}
