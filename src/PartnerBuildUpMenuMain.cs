using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The partner build-up menu: build the partner up, break its limit or reset it. Opening asks the server for the partner's build state.
	/// Build lists the bag's build-up items: the one chosen is used (one a press) while the build value is below its limit; Reset asks
	/// the server to clear the build. The server's answers come back as the build state, which the window shows.
	/// </summary>
	public class PartnerBuildUpMenuMain : SidePanelMenuMain
	{
		private enum MenuType { Build, LimitBreak, Reset, Back }

		// the built parameters' line: a message number after the screen's own, in first-use order
		private const int MsgBuildState = 22;

		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private LegacyUIPartnerItemWindow _window;
		private MenuType _page;
		private bool _waiting;

		public PartnerBuildUpMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(CharacterLoader characterLoader, CharacterManager characterManager, IResource presentEffectResource, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_uiCreator = uiCreator;
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			_fieldContext.sendBuffer.SendPartnerBuildState();
			panelData.PushButtonData((int)MenuType.Build, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_BUILD));
			panelData.PushButtonData((int)MenuType.LimitBreak, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_LIMITBREAK));
			panelData.PushButtonData((int)MenuType.Reset, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET));
			return (int)MenuType.Build;
		}

		private Message Msg
		{
			get { return _message.partnerBuildupMenuMessage; }
		}

		private PartnerBuildData Build
		{
			get { return _saveData.GetPartner().status.buildData; }
		}

		protected override void OnSelect(int tag)
		{
			OnClose();
			if (tag == (int)MenuType.LimitBreak || _saveData.GetPartner().status == null) {
				return;
			}
			_page = (MenuType)tag;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			string action = Msg.GetMessage(_page == MenuType.Build ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_USE_ITEM : PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET_2);
			_window = new LegacyUIPartnerItemWindow(canvas, "PartnerBuildUp", action, _uiCreator);
			Refresh(string.Empty);
		}

		/// <summary>
		/// The window's texts from the partner's build state: its value against the limit and the parameters built.
		/// </summary>
		/// <param name="info">The information line (empty: the page's own; null: kept).</param>
		private void Refresh(string info)
		{
			if (_window == null) {
				return;
			}
			PartnerBuildData build = Build;
			CharacterStatusBaseParameter state = build.buildState;
			string title = _saveData.GetPartner().name + "  " + TextUtil.Replace(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_COUNT), build.buildValue, build.buildLimit);
			string stateText = TextUtil.Replace(Msg.GetMessage(MsgBuildState), state.life, state.power, state.vitality, state.magicPower, state.magicVitality);
			if (_page == MenuType.Build) {
				_window.SetItems(_userData.inventory.bag, _masterDatas, data => data.IsPartnerBuildUpItem());
				if (info == string.Empty && _window.GetItemCount() == 0) {
					info = Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_ITEM_LIST_EMPTY);
				}
			}
			else if (info == string.Empty) {
				info = Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_RESET_CONFIRM);
			}
			_window.SetTexts(title, stateText, info);
			_window.SetActionEnabled(!_waiting);
		}

		protected override void UpdateMenu()
		{
			if (_window == null || !_window.Update() || _waiting) {
				return;
			}
			if (_page == MenuType.Reset) {
				_waiting = true;
				_fieldContext.sendBuffer.SendPartnerBuildReset();
			}
			else if (_window.GetSelected() == null) {
				_window.SetInfo(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_NOT_SELECT_ITEM));
			}
			else if (Build.buildValue >= Build.buildLimit) {
				_window.SetInfo(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_FULL));
			}
			else {
				_waiting = true;
				_fieldContext.sendBuffer.SendPartnerBuildUp(new[] { new PartnerBuildUpCostParameter(_window.GetSelected().uniqueId, 1) });
			}
			_window.SetActionEnabled(!_waiting);
		}

		protected override void OnClose()
		{
			if (_window != null) {
				_window.Destroy();
				_window = null;
			}
			_waiting = false;
		}

		public void OnRecvPartnerBuildStateEvent()
		{
			Refresh(null);
		}

		public void OnRecvPartnerBuildUpEvent(PartnerBuildUpEvent packet)
		{
			_waiting = false;
			Refresh(packet.Result ? string.Empty : Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_FAILURE_BUILDUP));
		}

		public void OnRecvPartnerBuildResetEvent(PartnerBuildResetEvent packet)
		{
			_waiting = false;
			Refresh(Msg.GetMessage(packet.Result ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_RESET_SUCCESS : PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_FAILURE_RESET));
		}
	}
}
