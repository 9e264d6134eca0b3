using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The blacksmith: build equipment up or break its level limit, starting on the page the field asks for. IsBootSystemMenu tells the field whether it was opened from the system menu.
	/// </summary>
	public class BlackSmithMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Update, Release }
		private enum MenuType { BuildUp, LimitBreak, Back }

		private StateId _state = StateId.Null;
		private MenuType _menuType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private bool _bootSystemMenu;
		private BlackSmithBootType _firstPage;

		public BlackSmithMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(bool bootSystemMenu, FieldContext fieldContext, CharacterManager characterManager, UpdateAvatar updateAvatar, FieldResource fieldResource, LegacyUICreator uiCreator, BlackSmithBootType firstPage, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData)
		{
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_bootSystemMenu = bootSystemMenu;
			_firstPage = firstPage;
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

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		/// <summary>
		/// True while the menu is opening or closing, when its lists take no input.
		/// </summary>
		public bool isBusy()
		{
			return _state != StateId.Update;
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
			panelData.PushButtonData((int)MenuType.BuildUp, SideMenuIcon.Item, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.TITLE_BUILD));
			panelData.PushButtonData((int)MenuType.LimitBreak, SideMenuIcon.Item, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.TITLE_LIMIT));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = _firstPage == BlackSmithBootType.LimitBreak ? MenuType.LimitBreak : MenuType.BuildUp;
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
