using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The market (bazaar) of a country: trade items in, exhibit items, buy exhibited items.
	/// Buy lists the items the market deals in (bazaar items); 选择 searches the exhibits of the one chosen, cheapest first; the
	/// exhibit chosen is checked by 购买 (its price against the gold), a second 购买 buys it and the search is shown anew.
	/// </summary>
	public class MarketMenuMain : SidePanelMenuMain
	{
		private enum MenuType { TradeIn, Exhibit, Buy, Back }

		// the buy's confirm (price) and refusal lines: message numbers after the screen's own, in first-use order
		private const int MsgBuyConfirm = 20001;
		private const int MsgBuyFailure = 20002;
		private const int SearchMax = 12;

		private MasterDatas _masterDatas;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private LegacyUIPartnerItemWindow _window;
		private int _itemMstId;
		private long _checkedExhibitId;
		private string _nextInfo;
		private bool _waiting;

		public MarketMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(int npcId, int countryMessageId, FieldContext fieldContext, CharacterManager characterManager, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_masterDatas = masterDatas;
			_userData = userData;
			_uiCreator = uiCreator;
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.TradeIn, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_TRADEIN));
			panelData.PushButtonData((int)MenuType.Exhibit, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_EXHIBIT));
			panelData.PushButtonData((int)MenuType.Buy, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_BUY));
			return (int)MenuType.TradeIn;
		}

		private Message Msg
		{
			get { return _message.marketMenuMessage; }
		}

		protected override void OnSelect(int tag)
		{
			OnClose();
			if (tag != (int)MenuType.Buy) {
				return;
			}
			OpenWindow(0);
		}

		/// <summary>
		/// The buy's window: the market's item names (no item yet), else the item's exhibits the search brings.
		/// </summary>
		private void OpenWindow(int itemMstId)
		{
			if (_window != null) {
				_window.Destroy();
			}
			_itemMstId = itemMstId;
			_checkedExhibitId = 0;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			_window = new LegacyUIPartnerItemWindow(canvas, "Market", Msg.GetMessage(itemMstId == 0 ? MarketMenuMsgNo.MARKET_MENU_ITEM_NAME_SELECT : MarketMenuMsgNo.MARKET_MENU_EXHIBIT_BUY), _uiCreator);
			if (itemMstId == 0) {
				var names = new List<UniqueItemData>();
				foreach (ItemData data in _masterDatas.masterItemData.records) {
					if (data.IsBazar()) {
						names.Add(new UniqueItemData { uniqueId = data.id, itemId = data.id });
					}
				}
				_window.SetItems(names, _masterDatas, (item, data) => data.name);
				_window.SetTexts(Msg.GetMessage(MarketMenuMsgNo.MARKET_MENU_ITEM_NAME_TITLE), string.Empty, Msg.GetMessage(names.Count == 0 ? MarketMenuMsgNo.MARKET_MENU_ITEM_NAME_LIST_EMPTY : MarketMenuMsgNo.MARKET_MENU_NPC_BUY_ITEMNAME));
				return;
			}
			_window.SetTexts(_masterDatas.masterItemData.GetById(itemMstId).name, string.Empty, string.Empty);
			Search();
		}

		private void Search()
		{
			_waiting = true;
			_window.SetActionEnabled(false);
			_fieldContext.sendBuffer.SendMarketSearchItem(_itemMstId, SortCategoryParameter.AscendPrice, 0, SearchMax);
		}

		protected override void UpdateMenu()
		{
			if (_window == null) {
				return;
			}
			bool pushed = _window.Update();
			UniqueItemData selected = _window.GetSelected();
			if (_checkedExhibitId != 0 && (selected == null || selected.uniqueId != _checkedExhibitId)) {
				_checkedExhibitId = 0;
				_window.SetInfo(Msg.GetMessage(MarketMenuMsgNo.MARKET_MENU_NPC_BUY_ITEM));
			}
			if (!pushed || _waiting || selected == null) {
				return;
			}
			if (_itemMstId == 0) {
				OpenWindow(selected.itemId);
				return;
			}
			_waiting = true;
			_window.SetActionEnabled(false);
			if (_checkedExhibitId == selected.uniqueId) {
				_fieldContext.sendBuffer.SendMarketBuyFix(selected.uniqueId);
			}
			else {
				_fieldContext.sendBuffer.SendMarketBuy(selected.uniqueId);
			}
		}

		protected override void OnClose()
		{
			if (_window != null) {
				_window.Destroy();
				_window = null;
			}
			_waiting = false;
			_nextInfo = null;
		}

		/// <summary>
		/// The search's exhibits: one button each (name×count and price; the exhibit id as the unique id).
		/// </summary>
		public void OnRecvBazarSearchItemEvent(BazarSearchItemEvent packet)
		{
			if (_window == null || packet.ItemMstId != _itemMstId) {
				return;
			}
			_waiting = false;
			var exhibits = new List<UniqueItemData>();
			var prices = new Dictionary<long, int>();
			foreach (BazarItemParameter item in packet.Items ?? new BazarItemParameter[0]) {
				exhibits.Add(new UniqueItemData { uniqueId = item.ExhibitId, itemId = _itemMstId, stack = item.ItemNum });
				prices[item.ExhibitId] = item.Price;
			}
			_window.SetItems(exhibits, _masterDatas, (item, data) => data.name + "×" + item.stack + "  " + prices[item.uniqueId]);
			_window.SetInfo(_nextInfo ?? Msg.GetMessage(exhibits.Count == 0 ? MarketMenuMsgNo.MARKET_MENU_ITEM_LIST_EMPTY : MarketMenuMsgNo.MARKET_MENU_NPC_BUY_ITEM));
			_nextInfo = null;
			_window.SetActionEnabled(true);
		}

		/// <summary>
		/// The buy's check: its price (the gold it takes) is shown, and the next 购买 of the same exhibit buys it.
		/// </summary>
		public void OnRecvBazarExhibitBuyEvent(BazarExhibitBuyEvent packet)
		{
			if (_window == null) {
				return;
			}
			_waiting = false;
			_window.SetActionEnabled(true);
			UniqueItemData selected = _window.GetSelected();
			if (packet.result != BazarExhibitBuyEvent.BazarResultCode.Success || selected == null) {
				_window.SetInfo(Msg.GetMessage(MsgBuyFailure));
				return;
			}
			int gold = packet.TradeDisplay != null && packet.TradeDisplay.ItemLose != null ? packet.TradeDisplay.ItemLose.gold : 0;
			_checkedExhibitId = selected.uniqueId;
			_window.SetInfo(TextUtil.Replace(Msg.GetMessage(MsgBuyConfirm), gold));
		}

		public void OnRecvBazarExhibitBuyFixEvent(BazarExhibitBuyFixEvent packet)
		{
			if (_window == null) {
				return;
			}
			_checkedExhibitId = 0;
			_nextInfo = Msg.GetMessage(packet.result == BazarExhibitBuyFixEvent.BazarResultCode.Success ? MarketMenuMsgNo.MARKET_MENU_NPC_AFTER_BUY : MsgBuyFailure);
			Search();
		}
	}
}
