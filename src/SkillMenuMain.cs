using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The skill menu: edit the player's and the partner's skill decks and level skills up, one side panel page each.
	/// </summary>
	public class SkillMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Update, Release }
		private enum MenuType { EditPlayerDeck, EditPartnerDeck, LevelUp, Back }

		private StateId _state = StateId.Null;
		private MenuType _menuType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;

		public SkillMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(FieldContext fieldContext, FieldResource fieldResource, SaveData saveData, UserData userData, CharacterManager characterManager, LegacyUICreator uiCreator, MasterDatas masterDatas)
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
			panelData.PushButtonData((int)MenuType.EditPlayerDeck, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_EDIT_PLAYER_DECK));
			panelData.PushButtonData((int)MenuType.EditPartnerDeck, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_EDIT_PARTNER_DECK));
			panelData.PushButtonData((int)MenuType.LevelUp, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_LEVELUP));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = MenuType.EditPlayerDeck;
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
