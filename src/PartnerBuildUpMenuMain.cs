using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The partner build-up menu: build the partner up, break its limit or reset it. Opening asks the server for the partner's build state.
	/// </summary>
	public class PartnerBuildUpMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Update, Release }
		private enum MenuType { Build, LimitBreak, Reset, Back }

		private StateId _state = StateId.Null;
		private MenuType _menuType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;

		public PartnerBuildUpMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(CharacterLoader characterLoader, CharacterManager characterManager, IResource presentEffectResource, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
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
			_fieldContext.sendBuffer.SendPartnerBuildState();
			SidePanelData panelData = new SidePanelData(this);
			panelData.PushButtonData((int)MenuType.Build, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_BUILD));
			panelData.PushButtonData((int)MenuType.LimitBreak, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_LIMITBREAK));
			panelData.PushButtonData((int)MenuType.Reset, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = MenuType.Build;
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
