using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The market (bazaar) of a country: trade items in, exhibit items, buy exhibited items.
	/// </summary>
	public class MarketMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Update, Release }
		private enum MenuType { TradeIn, Exhibit, Buy, Back }

		private StateId _state = StateId.Null;
		private MenuType _menuType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;

		public MarketMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(int npcId, int countryMessageId, FieldContext fieldContext, CharacterManager characterManager, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			SetState(StateId.Init);
		}

		public void Update()
		{
			switch (_state) {
			case StateId.Init: Init(); break;
			case StateId.Release: StateRelease(); break;
			}
		}

		/// <summary>
		/// Nothing of its own to free: the side panel goes with the field's UI.
		/// </summary>
		public void Destroy()
		{
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			if ((MenuType)tag == MenuType.Back) {
				BackRootMenu();
				return;
			}
			_menuType = (MenuType)tag;
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			BackRootMenu();
		}

		private void SetState(StateId state)
		{
			_state = state;
		}

		/// <summary>
		/// Pushes this menu's side panel: one button a page, the first one selected.
		/// </summary>
		private void Init()
		{
			SidePanelData panelData = new SidePanelData(this);
			panelData.PushButtonData((int)MenuType.TradeIn, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_TRADEIN));
			panelData.PushButtonData((int)MenuType.Exhibit, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_EXHIBIT));
			panelData.PushButtonData((int)MenuType.Buy, SideMenuIcon.Shop, _message.marketMenuMessage.GetMessage(MarketMenuMsgNo.MARKET_MENU_MSG_SIDE_MENU_BUY));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = MenuType.TradeIn;
			SetState(StateId.Update);
		}

		/// <summary>
		/// Pops the panel pushed in Init; only from Update, so the panel is popped once.
		/// </summary>
		private void BackRootMenu()
		{
			if (_state != StateId.Update) {
				return;
			}
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			SetState(StateId.Release);
		}

		private void StateRelease()
		{
			SetState(StateId.Null);
		}
	}
}
