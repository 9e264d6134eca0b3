using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item synthesis menu: pick a recipe and make its item. Opening asks the server for the recipe list; IsTransitionCourse tells the field to open the course shop after closing.
	/// </summary>
	public class ItemSynthesisMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Update, Release }
		private enum MenuType { Recipe, Back }

		private StateId _state = StateId.Null;
		private MenuType _menuType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private bool _transitionCourse;

		public ItemSynthesisMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(FieldContext fieldContext, Authenticate authenticate, ItemSynthesisTutorialMain tutorial, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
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

		public bool IsTransitionCourse()
		{
			return _transitionCourse;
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
			_fieldContext.sendBuffer.SendRecipeList();
			SidePanelData panelData = new SidePanelData(this);
			panelData.PushButtonData((int)MenuType.Recipe, SideMenuIcon.Item, _message.itemSynthesisMenuMessage.GetMessage(1));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = MenuType.Recipe;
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
