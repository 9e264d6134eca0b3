// Stands in for the missing trade confirmation window: what the player receives and gives (money and items of a TradeData), with YES/NO buttons
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 受け取る側 (index 0) と渡す側 (index 1) の一覧と、はい/いいえボタン。
	/// 渡す側が空なら受け取る側だけを中央に出す
	/// </summary>
	public class UIFieldTrade : UIControllable
	{
		/// <summary>
		/// NONE means nothing was pressed; OK shares YES's value, so a window with only the enter
		/// button reads 0 either way.
		/// </summary>
		public enum BUTTON_RESULT
		{
			NONE = -1,
			YES,
			NO,
			OK = YES,
		}

		/// <summary>
		/// Index 0 is the receive side and the enter button, index 1 the give side and the cancel
		/// button.
		/// </summary>
		private const int SIDE_MAX = 2;
		private const int DEFAULT_WINDOW_WIDTH = 688;
		private const int DEFAULT_WINDOW_HEIGHT = 352;

		private FieldMessageResource _message;
		private MasterDatas _masterDatas;

		private UIWrapImage _alertBack;
		private UIPopupWindowBackground _background;
		private UIWrapText[] _sideTitle = new UIWrapText[SIDE_MAX];
		private UISelectMenu2[] _itemList = new UISelectMenu2[SIDE_MAX];
		private UIMenuButton[] _buttons = new UIMenuButton[SIDE_MAX];

		private bool _enableAlertBack;
		private bool _enableCancelButton = true;
		private string _title = string.Empty;
		private TradeData[] _tradeData = new TradeData[SIDE_MAX];

		public UIFieldTrade(UICanvas canvas, FieldMessageResource message, MasterDatas masterDatas) : base(canvas)
		{
			_message = message;
			_masterDatas = masterDatas;
			// locateObjects splits this width and height into the two columns and the top edge.
			width = DEFAULT_WINDOW_WIDTH;
			height = DEFAULT_WINDOW_HEIGHT;
			setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
		}

		protected override void createObjects()
		{
			// _enableAlertBack is read only here, so setEnableAlertBack has to be called before
			// the objects are created.
			if (_enableAlertBack) {
				_alertBack = new UIWrapImage(uiCanvas);
				addOptionalUIAndInstantiate(_alertBack);
				_alertBack.setColor(new Color(0, 0, 0, 0.5f));
			}

			_background = new UIPopupWindowBackground(uiCanvas);
			_background.setShowBottomLine(true);
			addOptionalUIAndInstantiate(_background);

			for (int i = 0; i < SIDE_MAX; i++) {
				var text = new UIWrapText(uiCanvas);
				addOptionalUIAndInstantiate(text);
				text.setColor(new Color32(225, 225, 225, 255));
				_sideTitle[i] = text;

				var list = new UISelectMenu2(uiCanvas);
				list.setFixiedSize(288, 176);
				addOptionalUIAndInstantiate(list);
				_itemList[i] = list;

				var button = new UIMenuButton(uiCanvas);
				button.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT);
				button.setDefaultImage();
				button.setSize(304, 56);
				addOptionalUIAndInstantiate(button);
				_buttons[i] = button;
			}
			// 受け取る / 渡す
			_sideTitle[0].setText(_message.fieldMessage.GetMessage(1632));
			_sideTitle[1].setText(_message.fieldMessage.GetMessage(914));
			_buttons[0].setText(_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
			_buttons[0].setBackColor(UIGlobal.BUTTON_YES_COLOR);
			_buttons[1].setText(_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL));
			_buttons[1].setBackColor(UIGlobal.BUTTON_NO_COLOR);

			// Setters called before creation only stored their values, since apply returns while
			// _background is null; this call shows them now.
			apply();
		}

		public void setEnableAlertBack(bool flag)
		{
			_enableAlertBack = flag;
		}

		public void SetEnableCancelButton(bool flag)
		{
			_enableCancelButton = flag;
			apply();
		}

		public void setTitle(string title)
		{
			_title = title;
			apply();
		}

		public void setTradeData(TradeData receive)
		{
			// With no give side, dispatch is null, so only the receive column is shown and it is
			// centred.
			setTradeData(TradeType.None, receive, null);
		}

		// The server's trade event: what it gives and what it takes, as TradeMenuMain reads them
		public void setTradeData(TradeEvent packet)
		{
			setTradeData(packet.tradeType, packet.tradeGet, packet.tradeLose);
		}

		public void setTradeData(TradeType tradeType, TradePacketParameter receive, TradePacketParameter dispatch)
		{
			// A null packet becomes null data, which IsEmpty treats as nothing to trade.
			setTradeData(tradeType, ToTradeData(receive), ToTradeData(dispatch));
		}

		static TradeData ToTradeData(TradePacketParameter packet)
		{
			if (packet == null) return null;
			TradeData data = new TradeData();
			data.FromPacket(packet);
			return data;
		}

		public void setTradeData(TradeType tradeType, TradeData receive, TradeData dispatch)
		{
			_tradeData[0] = receive;
			_tradeData[1] = dispatch;
			apply();
		}

		// 受け取るか渡すものが一つでもあれば true
		public bool isExsistsTrade()
		{
			// True when either side holds anything; with both sides null or zero it is false.
			for (int i = 0; i < SIDE_MAX; i++) {
				if (IsEmpty(_tradeData[i]) == false) return true;
			}
			return false;
		}

		public UIMenuButton getButton(int index)
		{
			return _buttons[index];
		}

		// いいえ (戻るキーを含む) を先に見る
		public BUTTON_RESULT getResult()
		{
			// The null check covers calls made before createObjects. NO is checked before YES, so
			// if both buttons are pressed in one frame the result is NO. The back key counts as NO
			// only while cancel is enabled and the button accepts control.
			if (_buttons[1] == null) return BUTTON_RESULT.NONE;
			if (_buttons[1].getPushedFlag()) return BUTTON_RESULT.NO;
			if (_enableCancelButton && _buttons[1].getEnableControl() && KeyConfig.ActionBackDown()) return BUTTON_RESULT.NO;
			if (_buttons[0].getPushedFlag()) return BUTTON_RESULT.YES;
			return BUTTON_RESULT.NONE;
		}

		public override void CalledChangedScreenSize()
		{
			if (_background != null) locateObjects();
		}

		private void apply()
		{
			if (_background == null) return;
			_background.setTitle(_title);
			for (int i = 0; i < SIDE_MAX; i++) {
				fillList(_itemList[i], _tradeData[i]);
				// The receive column is always shown, even when it is empty; the give column only
				// when it holds something.
				bool show = i == 0 || IsEmpty(_tradeData[i]) == false;
				if (show) {
					_sideTitle[i].resume();
					_itemList[i].resume();
				} else {
					// Suspended immediately because locateObjects, called below, reads list 1's
					// suspend flag to choose between one and two columns.
					_sideTitle[i].setSuspendImmediately();
					_itemList[i].setSuspendImmediately();
				}
			}
			if (_enableCancelButton) {
				_buttons[1].resume();
			} else {
				_buttons[1].setSuspendImmediately();
			}
			locateObjects();
		}

		private void fillList(UISelectMenu2 list, TradeData data)
		{
			// The list is cleared first, so calling apply again does not add the same rows twice.
			list.deleteAllCommand();
			if (data == null) return;
			addMoney(list, 1631, data.gold);
			addMoney(list, 1634, data.gem);
			// 仮ゴールドとカジノメダルの見出しの文言番号は分からないので数だけ出す
			if (data.kariGold >= 1) list.addCommand(data.kariGold.ToString());
			if (data.casinoMedal >= 1) list.addCommand(data.casinoMedal.ToString());
			if (data.items == null) return;
			for (int i = 0; i < data.items.Length; i++) {
				var item = data.items[i];
				if (item == null) continue;
				ItemData itemData = _masterDatas.masterItemData.GetById(item.itemId);
				string name = itemData != null ? itemData.name : string.Empty;
				// Example: stack 3 shows "name x3", while stack 1 shows only the name; an id with
				// no item data shows an empty name.
				list.addCommand(item.stack > 1 ? name + " x" + item.stack : name);
			}
		}

		private void addMoney(UISelectMenu2 list, int messageId, int amount)
		{
			// Only positive amounts add a row: gold 1500 gives the label text, a space, then 1500.
			if (amount >= 1) {
				list.addCommand(_message.fieldMessage.GetMessage(messageId) + " " + amount);
			}
		}

		private static bool IsEmpty(TradeData data)
		{
			// Negative amounts count as none, the same as zero.
			return data == null || (data.gold <= 0 && data.gem <= 0 && data.kariGold <= 0 && data.casinoMedal <= 0 && (data.items == null || data.items.Length == 0));
		}

		private void locateObjects()
		{
			setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			// The window's top edge: the centre y minus half of 352, so y − 176.
			int topY = y - height / 2;
			if (_alertBack != null) {
				_alertBack.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
				_alertBack.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			}
			_background.setPosition(x, y);

			bool twoSides = _itemList[1].getSuspendFlag() == false;
			for (int i = 0; i < SIDE_MAX; i++) {
				// With two columns their centres are x − 172 and x + 172 (688 / 4); with one
				// column both lists sit at x and only the receive side is shown.
				int sideX = twoSides ? (i == 0 ? x - width / 4 : x + width / 4) : x;
				// Each title's bottom edge sits 96 below the top edge, and each list's top edge 84
				// below it; the 176-tall lists end at 260, above the buttons, whose top edge is at
				// 272.
				_sideTitle[i].setPosition(sideX, topY + 96 - _sideTitle[i].getHeight() / 2);
				_itemList[i].setPosition(sideX, topY + 84 + _itemList[i].getHeight() / 2);
			}

			int buttonY = topY + 272 + _buttons[0].getHeight() / 2;
			if (_enableCancelButton) {
				// Cancel goes on the left and enter on the right, each a quarter of the width from
				// the centre; without cancel the enter button is centred.
				_buttons[1].setPosition(x - width / 4, buttonY);
				_buttons[0].setPosition(x + width / 4, buttonY);
			} else {
				_buttons[0].setPosition(x, buttonY);
			}
		}
	}
}
