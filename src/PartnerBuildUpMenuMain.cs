using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The partner build-up menu: build the partner up, break its limit or reset it. Opening asks the server for the partner's build state.
	/// Build lists the bag's build-up items: the one chosen is used (one a press) while the build value is below its limit; Limit break
	/// lists the bag's items the next break takes (master/partner_limitbreak, step limitBreak + 1) and sends the chosen one with the count
	/// the step takes, refused at the last break or with too few; Reset asks the server to clear the build. The server's answers come back as the build state, which the window shows.
	/// </summary>
	public class PartnerBuildUpMenuMain : SidePanelMenuMain
	{
		private enum MenuType { Build, LimitBreak, Reset, Back }

		// the built parameters' line: a message number after the screen's own, in first-use order
		private const int MsgBuildState = 22, MsgLimitBreakFailure = 23;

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
			if (_saveData.GetPartner().status == null) {
				return;
			}
			_page = (MenuType)tag;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			string action = Msg.GetMessage(_page == MenuType.Build ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_USE_ITEM : _page == MenuType.LimitBreak ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_LIMITBREAK : PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET_2);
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
			else if (_page == MenuType.LimitBreak) {
				PartnerLimitBreakData step = NextLimitBreak();
				title = _saveData.GetPartner().name + "  " + TextUtil.Replace(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_LIMITBREAK_COUNT), build.limitBreak, build.maxLimitBreakCnt);
				_window.SetItems(_userData.inventory.bag, _masterDatas, data => step != null && LimitBreakCost(step, data.id) > 0);
				if (info == string.Empty) {
					info = Msg.GetMessage(step == null ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_MAX_LIMITBREAK : _window.GetItemCount() == 0 ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_NOT_ENOUGH_LIMITBREAK : PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_INFO_LIMITBREAK);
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
			else if (_page == MenuType.LimitBreak && NextLimitBreak() == null) {
				_window.SetInfo(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_MAX_LIMITBREAK));
			}
			else if (_window.GetSelected() == null) {
				_window.SetInfo(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_NOT_SELECT_ITEM));
			}
			else if (_page == MenuType.LimitBreak) {
				int cost = LimitBreakCost(NextLimitBreak(), _window.GetSelected().itemId);
				if (_window.GetSelected().stack < cost) {
					_window.SetInfo(Msg.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_NOT_ENOUGH_LIMITBREAK));
				}
				else {
					_waiting = true;
					_fieldContext.sendBuffer.SendPartnerBuildUpLimitBreak(new PartnerBuildUpCostParameter(_window.GetSelected().uniqueId, cost));
				}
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

		public void OnRecvPartnerLimitBreakEvent(PartnerBuildUpLimitBreakEvent packet)
		{
			_waiting = false;
			Refresh(packet.Result ? string.Empty : Msg.GetMessage(MsgLimitBreakFailure));
		}

		// the next limit break's step (none past the partner's last)
		private PartnerLimitBreakData NextLimitBreak()
		{
			return Build.limitBreak < Build.maxLimitBreakCnt ? _masterDatas.masterPartnerLimitbreakData.GetById(Build.limitBreak + 1) : null;
		}

		// how many of the item the step takes (0: not one of its costs)
		private static int LimitBreakCost(PartnerLimitBreakData step, int itemId)
		{
			return itemId == step.CostItem1Id ? step.CostItem1Num : itemId == step.CostItem2Id ? step.CostItem2Num : itemId == step.CostItem3Id ? step.CostItem3Num : 0;
		}

		public void OnRecvPartnerBuildResetEvent(PartnerBuildResetEvent packet)
		{
			_waiting = false;
			Refresh(Msg.GetMessage(packet.Result ? PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_RESET_SUCCESS : PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_FAILURE_RESET));
		}
	}
}
