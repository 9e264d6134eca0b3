/*
 * Drives the warehouse side panel as a small state machine. Button presses arrive through
 * OnPointerUpMenuButton with a tag equal to an ItemType value. OnSideMenu deselects the previous
 * item, then runs the owner's callback and a built-in default for the new one; the defaults for
 * Receive and Send push a submenu panel. currentMenuId picks which handler Update runs, and
 * backEvent picks what the back button does at each level. Closing, or backing out of the root,
 * pops panels and enters the End state, which waits for the panel animation, then fires the close
 * event and returns to None.
 */
namespace Briletro
{
	public class WarehouseSideMenu : ISidePanelMenu, UIControllableObserverListner
	{
		public enum ItemType
		{
			Receive,
			Send,
			SlotExtend
		}

		public delegate void OnSideMenuEventDelegate(bool _enable);

		private delegate void MenuUpdateEventDelegate();

		public delegate void BackEventDelegate();

		public delegate void CloseEventDelegate();

		private enum MenuType
		{
			None,
			Root,
			Receive,
			Send,
			End
		}

		private const int ITEM_TYPE_NUM = 3;

		private const int ITEM_TYPE_NONE = -1;

		private const int MENU_TYPE_NUM = 5;

		private const int MENU_TYPE_NONE = 0;

		private FieldMessageResource message;

		private ImproveUISidePanelController sidePanel;

		/// <summary>
		/// Owner callbacks, indexed by ItemType value; each runs before the default for the same
		/// slot.
		/// </summary>
		private WarehouseSideMenu.OnSideMenuEventDelegate[] onSideMenuEvent;

		private WarehouseSideMenu.OnSideMenuEventDelegate[] onSideMenuDefaultEvent;

		/// <summary>
		/// Indexed by MenuType value; slot 0 (None) is null, so Update does nothing before Show or
		/// after the end state finishes.
		/// </summary>
		private WarehouseSideMenu.MenuUpdateEventDelegate[] updateEvent;

		private WarehouseSideMenu.CloseEventDelegate closeEvent;

		private WarehouseSideMenu.BackEventDelegate backEvent;

		private int currentMenuId;

		/// <summary>
		/// ItemType value of the selected item, or -1 when none is selected.
		/// </summary>
		private int selectItemId;

		public WarehouseSideMenu()
		{
			this.message = null;
			this.sidePanel = null;
			this.onSideMenuEvent = new WarehouseSideMenu.OnSideMenuEventDelegate[3];
			this.onSideMenuDefaultEvent = new WarehouseSideMenu.OnSideMenuEventDelegate[3];
			this.updateEvent = new WarehouseSideMenu.MenuUpdateEventDelegate[5];
			this.closeEvent = null;
			this.onSideMenuDefaultEvent[0] = new WarehouseSideMenu.OnSideMenuEventDelegate(this.OnSideMenuDefaultEventReceiveMenu);
			this.onSideMenuDefaultEvent[1] = new WarehouseSideMenu.OnSideMenuEventDelegate(this.OnSideMenuDefaultEventSendMenu);
			this.onSideMenuDefaultEvent[2] = new WarehouseSideMenu.OnSideMenuEventDelegate(this.OnSideMenuDefaultEventSlotExtendMenu);
			this.updateEvent[0] = null;
			this.updateEvent[1] = new WarehouseSideMenu.MenuUpdateEventDelegate(this.UpdateRootMenu);
			this.updateEvent[2] = new WarehouseSideMenu.MenuUpdateEventDelegate(this.UpdateReceiveMenu);
			this.updateEvent[3] = new WarehouseSideMenu.MenuUpdateEventDelegate(this.UpdateSendMenu);
			this.updateEvent[4] = new WarehouseSideMenu.MenuUpdateEventDelegate(this.UpdateEndMenu);
			this.currentMenuId = 0;
			this.selectItemId = -1;
		}

		public void Init(FieldMessageResource _message, ImproveUISidePanelController _sidePanel, LegacyUICreator _uiCreator)
		{
			this.message = _message;
			this.sidePanel = _sidePanel;
		}

		public void Show()
		{
			this.currentMenuId = 0;
			this.selectItemId = -1;
			this.OpenSidePanel();
			this.InitRootMenu();
		}

		public void Close()
		{
			// Deselects the current item before popping every panel.
			this.ExecSideMenuEvent(this.selectItemId, false);
			this.InitEndMenu(true);
		}

		public void Update()
		{
			if (this.updateEvent[this.currentMenuId] != null)
			{
				this.updateEvent[this.currentMenuId]();
			}
		}

		public void UpdateAnimation()
		{
		}

		public void SetOnSideMenuEvent(WarehouseSideMenu.ItemType _type, WarehouseSideMenu.OnSideMenuEventDelegate _event)
		{
			// Each type holds one callback, so a new one replaces the old.
			this.onSideMenuEvent[(int)_type] = _event;
		}

		public void SetCloseEvent(WarehouseSideMenu.CloseEventDelegate _event)
		{
			this.closeEvent = _event;
		}

		public void SelectSideMenu(WarehouseSideMenu.ItemType _type)
		{
			this.OnSideMenu((int)_type);
		}

		public void SetEnable(bool _enable)
		{
			this.sidePanel.TotalizedEnableStatedChanged(_enable);
		}

		public void Destroy()
		{
			for (int i = 0; i < 3; i++)
			{
				this.onSideMenuEvent[i] = null;
				this.onSideMenuDefaultEvent[i] = null;
			}
			for (int j = 0; j < 5; j++)
			{
				this.updateEvent[j] = null;
			}
			this.closeEvent = null;
			this.message = null;
		}

		private string GetMessage(int _id)
		{
			string result = string.Empty;
			if (this.message != null)
			{
				result = this.message.warehouseMenuMessage.GetMessage(_id);
			}
			return result;
		}

		private void ExecSideMenuEvent(int _id, bool _enable)
		{
			// -1 means nothing is selected, so there is no callback to run.
			if (_id != -1)
			{
				if (this.onSideMenuEvent[_id] != null)
				{
					this.onSideMenuEvent[_id](_enable);
				}
				if (this.onSideMenuDefaultEvent[_id] != null)
				{
					this.onSideMenuDefaultEvent[_id](_enable);
				}
			}
		}

		private void OnSideMenu(int _tag)
		{
			if (this.selectItemId != -1)
			{
				// The old item gets false before the new one gets true; selecting the same item
				// again repeats both calls.
				this.ExecSideMenuEvent(this.selectItemId, false);
			}
			SoundManager.PlaySE(1004);
			this.ExecSideMenuEvent(_tag, true);
			this.selectItemId = _tag;
		}

		public void SetSideMenuPosition()
		{
		}

		private void InitRootMenu()
		{
			SidePanelData sidePanelData = new SidePanelData(this);
			sidePanelData.SetIsShowAllCloseButton(false);
			// Tags 0 and 1 are ItemType.Receive and ItemType.Send.
			sidePanelData.PushButtonData(0, SideMenuIcon.General, this.GetMessage(3));
			sidePanelData.PushButtonData(1, SideMenuIcon.General, this.GetMessage(9));
			this.sidePanel.PushPanel(sidePanelData);
			this.SetSideMenuPosition();
			this.backEvent = new WarehouseSideMenu.BackEventDelegate(this.RootBackEvent);
			this.currentMenuId = 1;
		}

		private void UpdateRootMenu()
		{
		}

		private void RootBackEvent()
		{
			this.ExecSideMenuEvent(this.selectItemId, false);
			this.InitEndMenu(false);
		}

		private void InitReceiveMenu()
		{
			SidePanelData sidePanelData = new SidePanelData(this);
			sidePanelData.SetIsShowAllCloseButton(false);
			// Tag 2 is ItemType.SlotExtend, the only button in this submenu.
			sidePanelData.PushButtonData(2, SideMenuIcon.General, this.GetMessage(20));
			this.sidePanel.PushPanel(sidePanelData);
			this.SetSideMenuPosition();
			this.backEvent = new WarehouseSideMenu.BackEventDelegate(this.ReceiveBackEvent);
			this.currentMenuId = 2;
		}

		private void UpdateReceiveMenu()
		{
		}

		private void ReceiveBackEvent()
		{
			this.ExecSideMenuEvent(this.selectItemId, false);
			// Pops back to the root panel and restores the root back handler.
			this.sidePanel.PopPanel();
			this.backEvent = new WarehouseSideMenu.BackEventDelegate(this.RootBackEvent);
			this.currentMenuId = 1;
		}

		private void InitSendMenu()
		{
			SidePanelData sidePanelData = new SidePanelData(this);
			sidePanelData.SetIsShowAllCloseButton(false);
			sidePanelData.PushButtonData(2, SideMenuIcon.General, this.GetMessage(21));
			this.sidePanel.PushPanel(sidePanelData);
			this.SetSideMenuPosition();
			this.backEvent = new WarehouseSideMenu.BackEventDelegate(this.SendBackEvent);
			this.currentMenuId = 3;
		}

		private void UpdateSendMenu()
		{
		}

		private void SendBackEvent()
		{
			this.ExecSideMenuEvent(this.selectItemId, false);
			this.sidePanel.PopPanel();
			this.backEvent = new WarehouseSideMenu.BackEventDelegate(this.RootBackEvent);
			this.currentMenuId = 1;
		}

		private void InitEndMenu(bool popAll)
		{
			if (popAll)
			{
				this.sidePanel.PopAll();
			}
			else
			{
				this.sidePanel.PopPanel();
			}
			this.currentMenuId = 4;
		}

		private void UpdateEndMenu()
		{
			// Fires the close event only once the pop animation has finished; moving to None then
			// stops further updates.
			if (!this.sidePanel.IsAnimation())
			{
				if (this.closeEvent != null)
				{
					this.closeEvent();
				}
				this.currentMenuId = 0;
			}
		}

		private void OpenSidePanel()
		{
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			this.OnSideMenu(tag);
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			SoundManager.PlaySE(1001);
			if (this.backEvent != null)
			{
				this.backEvent();
			}
		}

		private void OnSideMenuDefaultEventReceiveMenu(bool _enable)
		{
			if (_enable)
			{
				this.InitReceiveMenu();
			}
		}

		private void OnSideMenuDefaultEventSendMenu(bool _enable)
		{
			if (_enable)
			{
				this.InitSendMenu();
			}
		}

		private void OnSideMenuDefaultEventSlotExtendMenu(bool _enable)
		{
		}

		public void CalledChangedScreenSize()
		{
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			this.sidePanel.TotalizedEnableStatedChanged(enable);
		}
	}
}
