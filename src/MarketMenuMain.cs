using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The market (bazaar) of a country: trade items in, exhibit items, buy exhibited items.
	/// Buy lists the items the market deals in (bazaar items); 选择 searches the exhibits of the one chosen, cheapest first; the
	/// exhibit chosen is checked by 购买 (its price against the gold), a second 购买 buys it and the search is shown anew.
	/// Trade-in lists the bag's items the market deals in with their trade-in price; 估价 checks one (the gold it brings), a
	/// second 估价 trades it in. Exhibit lists the character's exhibits (a sold one's 出售 collects its price) and then the bag's
	/// items at the market's price; 出售 checks, a second 出售 exhibits; an exhibit still on the market: 出售 checks its cancel, a
	/// second 出售 takes it back. Each check's second press sends its fix.
	/// </summary>
	public class MarketMenuMain : SidePanelMenuMain
	{
		private enum MenuType { TradeIn, Exhibit, Buy, Back }

		// the buy's confirm (price) and refusal lines: message numbers after the screen's own, in first-use order
		private const int MsgBuyConfirm = 20001;
		private const int MsgBuyFailure = 20002;
		// the trade-in, exhibit and collect checks, their refusal and the collection's end: numbers after those, in first-use order
		private const int MsgTradeInConfirm = 20003, MsgExhibitConfirm = 20004, MsgCollectConfirm = 20005, MsgFailure = 20006, MsgAfterCollect = 20007;
		// the cancel's check and its end: numbers after those, in first-use order
		private const int MsgCancelConfirm = 20008, MsgAfterCancel = 20009;
		private const int SearchMax = 12;

		private MenuType _page;
		// the market's exhibit and trade-in prices by item id, the character's exhibits (by exhibit id)
		private readonly Dictionary<int, BazarTradeInPriceParameter> _prices = new Dictionary<int, BazarTradeInPriceParameter>();
		private readonly Dictionary<long, BazarExhibitParameter> _own = new Dictionary<long, BazarExhibitParameter>();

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
			_page = (MenuType)tag;
			if (tag == (int)MenuType.Buy) {
				OpenWindow(0);
			}
			else if (tag != (int)MenuType.Back) {
				OpenSellWindow();
			}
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

		/// <summary>
		/// The trade-in or exhibit window: asks the market's prices of the bag's items (and the character's exhibits); the list
		/// shows once they come.
		/// </summary>
		private void OpenSellWindow()
		{
			_checkedExhibitId = 0;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			bool tradeIn = _page == MenuType.TradeIn;
			_window = new LegacyUIPartnerItemWindow(canvas, "Market", Msg.GetMessage(tradeIn ? MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_TRADEIN : MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_EXHIBIT), _uiCreator);
			_window.SetTexts(Msg.GetMessage(tradeIn ? MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_TRADEIN : MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_EXHIBIT), string.Empty, Msg.GetMessage(tradeIn ? MarketMenuMsgNo.MARKET_MENU_NPC_TRADEIN : MarketMenuMsgNo.MARKET_MENU_NPC_EXHIBIT_ITEM));
			var ids = new List<int>();
			for (int i = 0; i < _userData.inventory.bag.itemNum; i++) {
				ItemData data = _userData.inventory.bag.GetItemDataByIndex(i).GetItemData(_masterDatas);
				if (data != null && data.IsBazar() && !ids.Contains(data.id)) {
					ids.Add(data.id);
				}
			}
			_waiting = true;
			_window.SetActionEnabled(false);
			_fieldContext.sendBuffer.SendMarketTradeInPrice(ids.ToArray());
			if (!tradeIn) {
				_fieldContext.sendBuffer.SendMarketPersonalExhibition();
			}
		}

		/// <summary>The sell list: the character's exhibits first on the exhibit page (unique id: minus the exhibit id), then the bag's items the market takes.</summary>
		private void RefreshSellList()
		{
			var items = new List<UniqueItemData>();
			if (_page == MenuType.Exhibit) {
				foreach (BazarExhibitParameter e in _own.Values) {
					items.Add(new UniqueItemData { uniqueId = -e.ExhibitId, itemId = e.ItemMstId, stack = e.ItemNum });
				}
			}
			for (int i = 0; i < _userData.inventory.bag.itemNum; i++) {
				UniqueItemData item = _userData.inventory.bag.GetItemDataByIndex(i);
				BazarTradeInPriceParameter price;
				if (_prices.TryGetValue(item.itemId, out price) && (_page == MenuType.TradeIn ? price.TradeInPrice > 0 : !price.BanExhibit)) {
					items.Add(item);
				}
			}
			_window.SetItems(items, _masterDatas, SellLabel);
			_window.SetActionEnabled(true);
		}

		private string SellLabel(UniqueItemData item, ItemData data)
		{
			if (item.uniqueId < 0) {
				BazarExhibitParameter e = _own[-item.uniqueId];
				return data.name + "×" + e.ItemNum + "  " + e.Price + " " + Msg.GetMessage(e.State == ExhibitStateCodeParameter.Sold ? MarketMenuMsgNo.MARKET_MENU_EXHIBIT_SOLD : MarketMenuMsgNo.MARKET_MENU_EXHIBIT_EXHIBIT);
			}
			return data.name + "×" + item.stack + "  " + Price(item);
		}

		// the trade-in's gold for the whole stack, or the exhibit's asking price (the market's price each)
		private int Price(UniqueItemData item)
		{
			BazarTradeInPriceParameter price = _prices[item.itemId];
			return (_page == MenuType.TradeIn ? price.TradeInPrice : price.BazarPrice) * item.stack;
		}

		// the sell pages' press: the check of the chosen, or its fix when it was checked
		private void Sell(UniqueItemData selected)
		{
			bool fix = _checkedExhibitId == selected.uniqueId;
			if (selected.uniqueId < 0 && _own[-selected.uniqueId].State != ExhibitStateCodeParameter.Sold) {
				if (fix) {
					_fieldContext.sendBuffer.SendMarketExhibitCancelFix();
				}
				else {
					_fieldContext.sendBuffer.SendMarketExhibitCancel(-selected.uniqueId, _own[-selected.uniqueId].RemainingTime);
				}
			}
			else if (selected.uniqueId < 0) {
				if (fix) {
					_fieldContext.sendBuffer.SendMarketCollectSoldPriceFix();
				}
				else {
					_fieldContext.sendBuffer.SendMarketCollectSoldPrice(-selected.uniqueId);
				}
			}
			else if (_page == MenuType.TradeIn) {
				if (fix) {
					_fieldContext.sendBuffer.SendMarketTradeInFix();
				}
				else {
					_fieldContext.sendBuffer.SendMarketTradeIn(selected.uniqueId, selected.stack);
				}
			}
			else if (fix) {
				_fieldContext.sendBuffer.SendMarketExhibitFix();
			}
			else {
				_fieldContext.sendBuffer.SendMarketExhibitItem(selected.uniqueId, selected.stack, Price(selected), false);
			}
			_waiting = true;
			_window.SetActionEnabled(false);
		}

		// a check's answer: its line (with the gold), the next press of the same sends the fix; else the refusal
		private void OnChecked(bool success, int message, int gold)
		{
			if (_window == null) {
				return;
			}
			_waiting = false;
			_window.SetActionEnabled(true);
			UniqueItemData selected = _window.GetSelected();
			_checkedExhibitId = success && selected != null ? selected.uniqueId : 0;
			_window.SetInfo(success ? TextUtil.Replace(Msg.GetMessage(message), gold) : Msg.GetMessage(MsgFailure));
		}

		// a fix's answer (the bag already changed): the exhibits as the server lists them, the list anew and the line
		private void OnFixed(bool success, BazarExhibitParameter[] exhibits, int message)
		{
			if (_window == null) {
				return;
			}
			_waiting = false;
			_checkedExhibitId = 0;
			if (exhibits != null) {
				SetOwn(exhibits);
			}
			RefreshSellList();
			_window.SetInfo(Msg.GetMessage(success ? message : MsgFailure));
		}

		private void SetOwn(BazarExhibitParameter[] exhibits)
		{
			_own.Clear();
			foreach (BazarExhibitParameter e in exhibits) {
				_own[e.ExhibitId] = e;
			}
		}

		public void OnRecvBazarTradeInPriceEvent(BazarTradeInPriceEvent packet)
		{
			foreach (BazarTradeInPriceParameter price in packet.TradeInPrices ?? new BazarTradeInPriceParameter[0]) {
				_prices[price.ItemMstId] = price;
			}
			if (_window != null && _page != MenuType.Buy) {
				_waiting = false;
				RefreshSellList();
			}
		}

		public void OnRecvBazarPersonalExhibitionEvent(BazarPersonalExhibitionEvent packet)
		{
			SetOwn(packet.Items ?? new BazarExhibitParameter[0]);
			if (_window != null && _page == MenuType.Exhibit && !_waiting) {
				RefreshSellList();
			}
		}

		public void OnRecvBazarTradeInEvent(BazarTradeInEvent packet)
		{
			OnChecked(packet.result == BazarTradeInEvent.BazarResultCode.Success, MsgTradeInConfirm, Gold(packet.TradeDisplay, true));
		}

		public void OnRecvBazarExhibitItemEvent(BazarExhibitItemEvent packet)
		{
			UniqueItemData selected = _window != null ? _window.GetSelected() : null;
			OnChecked(packet.Result == BazarExhibitItemEvent.BazarResultCode.Success, MsgExhibitConfirm, selected != null && selected.uniqueId > 0 ? Price(selected) : 0);
		}

		public void OnRecvBazarCollectSoldPriceEvent(BazarCollectSoldPriceEvent packet)
		{
			OnChecked(packet.Result == BazarCollectSoldPriceEvent.BazarResultCode.Success, MsgCollectConfirm, Gold(packet.Trade, true));
		}

		public void OnRecvBazarExhibitCancelEvent(BazarExhibitCancelEvent packet)
		{
			OnChecked(packet.Result == BazarExhibitCancelEvent.BazarResultCode.Success, MsgCancelConfirm, 0);
		}

		public void OnRecvBazarExhibitCancelFixEvent(BazarExhibitCancelFixEvent packet)
		{
			OnFixed(packet.result == BazarExhibitCancelFixEvent.BazarResultCode.Success, packet.ExhibitListChanged ? packet.ExhibitList : null, MsgAfterCancel);
		}

		public void OnRecvBazarTradeInFixEvent(BazarTradeInFixEvent packet)
		{
			OnFixed(packet.result == BazarTradeInFixEvent.BazarResultCode.Success, null, MarketMenuMsgNo.MARKET_MENU_NPC_AFTER_TRADEIN);
		}

		public void OnRecvBazarExhibitItemFixEvent(BazarExhibitItemFixEvent packet)
		{
			OnFixed(packet.result == BazarExhibitItemFixEvent.BazarResultCode.Success, packet.ExhibitListChanged ? packet.ExhibitList : null, MarketMenuMsgNo.MARKET_MENU_NPC_AFTER_EXHIBIT);
		}

		public void OnRecvBazarCollectSoldPriceFixEvent(BazarCollectSoldPriceFixEvent packet)
		{
			OnFixed(packet.Result == BazarCollectSoldPriceFixEvent.BazarResultCode.Success, packet.ExhibitListChanged ? packet.ExhibitList : null, MsgAfterCollect);
		}

		private static int Gold(TradeDisplayPacketParameter trade, bool get)
		{
			TradePacketParameter side = trade == null ? null : get ? trade.ItemGet : trade.ItemLose;
			return side != null ? side.gold : 0;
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
			if (_page != MenuType.Buy) {
				Sell(selected);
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
