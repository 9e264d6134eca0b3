using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The market (bazaar) of a country: trade items in, exhibit items, buy exhibited items.
	/// </summary>
	public class MarketMenuMain : SidePanelMenuMain
	{
		private enum MenuType { TradeIn, Exhibit, Buy, Back }

		public MarketMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(int npcId, int countryMessageId, FieldContext fieldContext, CharacterManager characterManager, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.TradeIn, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_TRADEIN));
			panelData.PushButtonData((int)MenuType.Exhibit, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_EXHIBIT));
			panelData.PushButtonData((int)MenuType.Buy, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_BUY));
			return (int)MenuType.TradeIn;
		}
	}
}
