using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item menu: the bag's items to use, sort or discard. An item that opens another screen (status, teleport, beauty salon, rename, web shop) ends the menu with that screen in GetResult, holding the item to use once that screen is done.
	/// </summary>
	public class ItemMenuMain : ISidePanelMenu, IScene
	{
		public enum MenuResult
		{
			None,
			Status,
			Teleport,
			BeautySalonForPlayer,
			BeautySalonForPartner,
			PlayerRename,
			PartnerRename,
			OddEyeBeautySalonForPlayer,
			OddEyeBeautySalonForPartner,
			WebShop
		}

		private enum StateId { Null, Init, Update, Release }
		private enum MenuType { Item, Back }

		private StateId _state = StateId.Null;
		private MenuType _menuType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private ItemMenuResult _result = new ItemMenuResult();

		public ItemMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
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

		public void GetResult(out ItemMenuResult result)
		{
			result = _result;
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
			panelData.PushButtonData((int)MenuType.Item, SideMenuIcon.Item, _message.itemMenuMessage.GetMessage(1));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = MenuType.Item;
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
