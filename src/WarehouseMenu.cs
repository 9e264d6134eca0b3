/*
 * Runs the warehouse screen: Show builds a side menu, money window, talk window and item list,
 * wires their callbacks back into this class, and asks the warehouse manager for the stored item
 * count. Each server exchange follows the same pattern. SetConnectEnable(true) locks the UI and
 * pauses Update, a response handler is installed on the warehouse manager, the request is sent,
 * and the handler unlocks the UI before acting on the result. Paging state lives in the nested
 * WarehouseData, whose start index and one-shot callback decide which page is fetched and what
 * runs when it arrives. Receive and send moves go out in batches of at most 150 items, each reply
 * triggering the next batch, then a count refresh and, for receives, a page reload.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briletro
{
	public class WarehouseMenu : UIControllableObserverListner, IPostUpdateable, IScene
	{
		/// <summary>
		/// Paging state for the received-item list: the page size, the first index of the page last
		/// requested, and a one-shot callback that ResItemStorageListPage runs when the requested
		/// page arrives.
		/// </summary>
		private class WarehouseData
		{
			private const int DEFAULT_REQ_ITEM_STORAGE_LIST_MAX = 50;

			public delegate void ResItemStorageListPageEventDelegate();

			/// <summary>
			/// Consumed once: ResItemStorageListPage nulls it before calling it, so each page
			/// request must set it again.
			/// </summary>
			public WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate resItemStorageListPageEvent;

			public int reqItemStorageListStartIndex;

			public int reqItemStorageListMax;

			public WarehouseData()
			{
				this.Clear();
			}

			/// <summary>
			/// Resets to start index 0 with the default page size of 50 and drops any pending
			/// callback, so a later GetCurrentPageNo works from index 0.
			/// </summary>
			public void Clear()
			{
				this.resItemStorageListPageEvent = null;
				this.reqItemStorageListStartIndex = 0;
				this.reqItemStorageListMax = 50;
			}

			public int GetMaxPageNo(ItemWarehouse _itemWarehouse)
			{
				int itemCount = _itemWarehouse.GetItemCount();
				// An empty warehouse still reports one page, which keeps the pager's clamp range
				// of 1 to max valid; otherwise the count is handed with the page size to
				// MathHelper.Ceil.
				return (itemCount > 0) ? MathHelper.Ceil(itemCount, this.reqItemStorageListMax) : 1;
			}

			public int GetCurrentPageNo(ItemWarehouse _itemWarehouse)
			{
				int result = MathHelper.Ceil(this.reqItemStorageListStartIndex, this.reqItemStorageListMax) + 1;
				return result;
			}

			/// <summary>
			/// Converts a 1-based page number to its first item index, treating page 0 or below as
			/// page 1; with the size of 50, page 3 gives 100.
			/// </summary>
			public int GetReqItemStorageListStartIndex(int _pageNo)
			{
				if (_pageNo <= 0)
				{
					_pageNo = 1;
				}
				return (_pageNo - 1) * this.reqItemStorageListMax;
			}

			/// <summary>
			/// Last index of the page, inclusive: with size 50, page 3 gives 149, and page 0 or
			/// below gives 49.
			/// </summary>
			public int GetReqItemStorageListEndIndex(int _pageNo)
			{
				if (_pageNo <= 0)
				{
					_pageNo = 1;
				}
				return _pageNo * this.reqItemStorageListMax - 1;
			}
		}

		private FieldContext fieldContext;

		private UserData userData;

		private UIControllableObserver observer;

		private WarehouseSideMenu sideMenu;

		private LegacyUIMoneyWindow moneyWindow;

		private WarehouseTalkWindow talkWindow;

		private WarehouseItemList itemList;

		private WarehouseMenu.WarehouseData warehouseData;

		/// <summary>
		/// Items still waiting to be moved by the current receive or send; this is the very list
		/// the item list passed in, and each batch shortens it in place.
		/// </summary>
		private List<WarehouseItemList.SelectItemData> _useItems;

		/// <summary>
		/// True while a request is in flight; Update skips child updates while it is set.
		/// </summary>
		private bool connectingUpdate;

		/// <summary>
		/// Set by Show and cleared by Destroy; it blocks a second Show and backs IsFinished.
		/// </summary>
		private bool active;

		public WarehouseMenu()
		{
			this.observer = null;
			this.sideMenu = null;
			this.moneyWindow = null;
			this.talkWindow = null;
			this.itemList = null;
			this.warehouseData = null;
			this.active = false;
			DebugGCWatcher.Register(this);
		}

		public void Show(FieldContext _fieldContext, MasterDatas _masterDatas, SaveData _saveData, UserData _userData, LegacyUICreator _uiCreator)
		{
			// A second Show while the screen is open does nothing, so the children are never built
			// twice.
			if (this.active)
			{
				return;
			}
			this.active = true;
			this.connectingUpdate = false;
			this.fieldContext = _fieldContext;
			this.userData = _userData;
			// Fresh paging state for each opening, starting at index 0 with a page size of 50.
			this.warehouseData = new WarehouseMenu.WarehouseData();
			this.observer = new UIControllableObserver(UICanvasManager.getInstance().getCanvas(14), this);
			UIGlobal.uiManager.instantiateAndAdd(this.observer);
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(16);
			this.moneyWindow = new LegacyUIMoneyWindow(canvas, MoneyWindowType.Status, _uiCreator, _userData.inventory);
			this.moneyWindow.StartOpenAnimation();
			this.sideMenu = new WarehouseSideMenu();
			this.sideMenu.Init(_fieldContext.messageResource, _fieldContext.uiField.uiImproveSidePanel, _uiCreator);
			// Closing the side menu tears down the whole screen, since its close event is Destroy.
			this.sideMenu.SetCloseEvent(new WarehouseSideMenu.CloseEventDelegate(this.Destroy));
			this.sideMenu.SetOnSideMenuEvent(WarehouseSideMenu.ItemType.Receive, new WarehouseSideMenu.OnSideMenuEventDelegate(this.OnSideMenuReceive));
			this.sideMenu.SetOnSideMenuEvent(WarehouseSideMenu.ItemType.Send, new WarehouseSideMenu.OnSideMenuEventDelegate(this.OnSideMenuSend));
			this.sideMenu.SetOnSideMenuEvent(WarehouseSideMenu.ItemType.SlotExtend, new WarehouseSideMenu.OnSideMenuEventDelegate(this.OnSideMenuSlotExtend));
			this.sideMenu.Show();
			this.talkWindow = new WarehouseTalkWindow();
			UICanvas canvas2 = UICanvasManager.getInstance().getCanvas(14);
			this.talkWindow.Init(canvas2, UIGlobal.uiManager);
			this.talkWindow.SetMessage(this.GetMessage(2));
			this.talkWindow.Show();
			this.itemList = new WarehouseItemList();
			UICanvas canvas3 = UICanvasManager.getInstance().getCanvas(14);
			this.itemList.Init(canvas3, _fieldContext.messageResource, _masterDatas, _saveData, _userData.inventory.bag, _userData.warehouse, this.sideMenu, UIGlobal.uiManager, _uiCreator);
			this.itemList.SetOnItemWarehouseUpdateEvent(new WarehouseItemList.OnItemWarehouseUpdateEventDelegate(this.OnItemWarehouseUpdateEvent));
			this.itemList.SetOnPagerButtonEvent(new WarehouseItemList.OnPagerButtonEventDelegate(this.OnPagerButton));
			this.itemList.SetOnExecReceiveEvent(new WarehouseItemList.OnExecReceiveAndSendEventDelegate(this.OnExecReceiveEvent));
			this.itemList.SetOnExecSendEvent(new WarehouseItemList.OnExecReceiveAndSendEventDelegate(this.OnExecSendEvent));
			// Registered so PostUpdate drives the child animations each frame; Destroy removes it
			// again.
			GameMain.Instance.AddPostUpdatable(this);
			// SetConnectEnable inside this call reaches sideMenu and itemList, so it must come
			// after both are built.
			this.ReqItemStorageNum();
		}

		private string GetMessage(int _id)
		{
			string text = string.Empty;
			// Returns an empty string once Destroy has cleared fieldContext, or when no message
			// resource is loaded.
			if (this.fieldContext != null && this.fieldContext.messageResource != null)
			{
				text = this.fieldContext.messageResource.warehouseMenuMessage.GetMessage(_id);
			}
			return text;
		}

		/// <summary>
		/// Locks or unlocks the screen around a server request: true disables the side menu and
		/// item list, pauses Update and shows the connecting icon, and false reverses all three.
		/// </summary>
		private void SetConnectEnable(bool _enable)
		{
			this.SetEnabled(!_enable);
			this.connectingUpdate = _enable;
			this.fieldContext.warehouseManager.VisibleConnectingIcon(_enable);
		}

		private void OnSideMenuReceive(bool _enable)
		{
			if (_enable)
			{
				// Clear resets the start index to 0, so each opening of Receive starts from the
				// first page; the list is shown only when that page arrives, through
				// ShowSideMenuReceive.
				this.warehouseData.Clear();
				this.warehouseData.resItemStorageListPageEvent = new WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate(this.ShowSideMenuReceive);
				int startIndex = this.warehouseData.reqItemStorageListStartIndex;
				int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
				int endIndex = this.warehouseData.GetReqItemStorageListEndIndex(currentPageNo);
				this.ReqItemStorageListPage(startIndex, endIndex);
			}
			else
			{
				// Deselecting Receive hides the list and restores the talk message that Show set.
				this.itemList.Close();
				this.talkWindow.SetMessage(this.GetMessage(2));
			}
		}

		private void ShowSideMenuReceive()
		{
			int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
			int maxPageNo = this.warehouseData.GetMaxPageNo(this.userData.warehouse);
			this.itemList.SetWarehousePageNo(currentPageNo, maxPageNo);
			this.itemList.Show(WarehouseItemList.ShowMode.Receive);
			this.talkWindow.SetMessage(this.GetMessage(8));
		}

		private void OnSideMenuSend(bool _enable)
		{
			if (_enable)
			{
				// Send mode needs no page request: the counts already held by the warehouse object
				// fill the capacity display at once.
				int allItemCount = this.userData.warehouse.GetAllItemCount();
				int capacity = this.userData.warehouse.GetCapacity();
				this.itemList.SetWarehouseItemCount(allItemCount, capacity);
				this.itemList.Show(WarehouseItemList.ShowMode.Send);
				this.talkWindow.SetMessage(this.GetMessage(14));
			}
			else
			{
				this.itemList.Close();
				this.talkWindow.SetMessage(this.GetMessage(2));
			}
		}

		private void OnSideMenuSlotExtend(bool _enable)
		{
			if (_enable)
			{
				// Sets the manager's flag and closes the side menu; the menu's end state then
				// calls Destroy through its close event.
				this.fieldContext.warehouseManager.nextWebShop = true;
				this.sideMenu.Close();
			}
		}

		/// <summary>
		/// Raised by the item list; reloads from index 0, and when the page arrives
		/// ResItemWarehouseUpdateEvent updates the list in Receive mode.
		/// </summary>
		private void OnItemWarehouseUpdateEvent()
		{
			this.warehouseData.Clear();
			int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
			int startIndex = this.warehouseData.reqItemStorageListStartIndex;
			int endIndex = this.warehouseData.GetReqItemStorageListEndIndex(currentPageNo);
			this.warehouseData.resItemStorageListPageEvent = new WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate(this.ResItemWarehouseUpdateEvent);
			this.ReqItemStorageListPage(startIndex, endIndex);
		}

		private void ResItemWarehouseUpdateEvent()
		{
			int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
			int maxPageNo = this.warehouseData.GetMaxPageNo(this.userData.warehouse);
			// Clamps in case the current page no longer exists: with a max of 2, a current page of
			// 3 is shown as 2.
			int num = Mathf.Clamp(currentPageNo, 1, maxPageNo);
			this.itemList.SetWarehousePageNo(num, maxPageNo);
			this.itemList.UpdateItemList(WarehouseItemList.ShowMode.Receive);
		}

		/// <summary>
		/// Runs after a receive completes and the new page arrives. The list is redrawn with the
		/// clamped page number, and if the clamp moved the page, that page is fetched too, with
		/// ResItemWarehouseUpdateEvent updating the list on arrival.
		/// </summary>
		private void RefreshItemWarehouseUpdateEvent()
		{
			int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
			int maxPageNo = this.warehouseData.GetMaxPageNo(this.userData.warehouse);
			int num = Mathf.Clamp(currentPageNo, 1, maxPageNo);
			this.itemList.SetWarehousePageNo(num, maxPageNo);
			this.itemList.RefreshItemList(WarehouseItemList.ShowMode.Receive);
			// Example: with page size 50, a current page of 3 when the warehouse now fits in 2
			// pages clamps to 2, so indices 50 to 99 are requested.
			if (currentPageNo != num)
			{
				int reqItemStorageListStartIndex = this.warehouseData.GetReqItemStorageListStartIndex(num);
				int reqItemStorageListEndIndex = this.warehouseData.GetReqItemStorageListEndIndex(num);
				this.warehouseData.reqItemStorageListStartIndex = reqItemStorageListStartIndex;
				this.warehouseData.resItemStorageListPageEvent = new WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate(this.ResItemWarehouseUpdateEvent);
				this.ReqItemStorageListPage(reqItemStorageListStartIndex, reqItemStorageListEndIndex);
			}
		}

		private void OnPagerButton(int _move)
		{
			int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
			int maxPageNo = this.warehouseData.GetMaxPageNo(this.userData.warehouse);
			// Example: on page 2 of 3 with size 50, a move of +1 gives page 3 and requests indices
			// 100 to 149; a move past either end clamps back to the current page and sends
			// nothing.
			int num = Mathf.Clamp(currentPageNo + _move, 1, maxPageNo);
			if (num != currentPageNo)
			{
				int reqItemStorageListStartIndex = this.warehouseData.GetReqItemStorageListStartIndex(num);
				int reqItemStorageListEndIndex = this.warehouseData.GetReqItemStorageListEndIndex(num);
				this.warehouseData.reqItemStorageListStartIndex = reqItemStorageListStartIndex;
				this.warehouseData.resItemStorageListPageEvent = new WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate(this.ResItemWarehouseUpdateEvent);
				this.ReqItemStorageListPage(reqItemStorageListStartIndex, reqItemStorageListEndIndex);
				// The pager shows the new page number at once, before the page data arrives.
				this.itemList.SetWarehousePageNo(num, maxPageNo);
			}
		}

		/// <summary>
		/// Used only by Show; the side panel's own controls stay disabled until ResItemStorageNum
		/// turns them back on.
		/// </summary>
		private void ReqItemStorageNum()
		{
			ImproveUISidePanelController uiImproveSidePanel = this.fieldContext.uiField.uiImproveSidePanel;
			uiImproveSidePanel.SetEnableControl(false);
			this.SetConnectEnable(true);
			// Each request installs its own response handler just before it is sent, so the reply
			// is routed to the method that matches it.
			this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageNum));
			this.fieldContext.warehouseManager.ReqItemStorageNum();
		}

		private void ResItemStorageNum(bool _success, EventPacketBase _packet)
		{
			ImproveUISidePanelController uiImproveSidePanel = this.fieldContext.uiField.uiImproveSidePanel;
			uiImproveSidePanel.SetEnableControl(true);
			this.SetConnectEnable(false);
			// A failed count closes the whole screen.
			if (!_success)
			{
				this.Destroy();
			}
		}

		private void ReqItemStorageListPage(int _startIndex, int _endIndex)
		{
			this.SetConnectEnable(true);
			this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageListPage));
			this.fieldContext.warehouseManager.ReqItemStorageListPage(_startIndex, _endIndex);
		}

		private void ResItemStorageListPage(bool _success, EventPacketBase _packet)
		{
			// Unlocks first, so a callback that starts a new request can lock the screen again.
			this.SetConnectEnable(false);
			if (!_success)
			{
				this.Destroy();
			}
			else if (this.warehouseData.resItemStorageListPageEvent != null)
			{
				WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate resItemStorageListPageEvent = this.warehouseData.resItemStorageListPageEvent;
				// Cleared before the call, so a callback that issues another page request can
				// install its own callback without it being wiped afterwards.
				this.warehouseData.resItemStorageListPageEvent = null;
				resItemStorageListPageEvent();
			}
		}

		/// <summary>
		/// Sends the next batch of up to 150 selected items for a receive;
		/// ResItemStorageMoveReceive calls back here until the list is empty, so 320 selections go
		/// out as 150, 150 and 20.
		/// </summary>
		private void OnExecReceiveEvent(List<WarehouseItemList.SelectItemData> _selectItem)
		{
			this._useItems = _selectItem;
			int num = Mathf.Min(this._useItems.Count, 150);
			ItemUniqueIdWithStackParameter[] array = new ItemUniqueIdWithStackParameter[num];
			for (int i = 0; i < array.Length; i++)
			{
				WarehouseItemList.SelectItemData selectItemData = this._useItems[i];
				// A null selection leaves its array slot null but still counts toward the batch.
				if (selectItemData != null)
				{
					ItemUniqueIdWithStackParameter itemUniqueIdWithStackParameter = new ItemUniqueIdWithStackParameter();
					itemUniqueIdWithStackParameter.Set(selectItemData.uniqueId, selectItemData.selectedStack);
					array[i] = itemUniqueIdWithStackParameter;
				}
			}
			this.SetConnectEnable(true);
			this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageMoveReceive));
			this.fieldContext.warehouseManager.ReqItemStorageMoveReceive(array);
			// The sent batch is removed from the shared list after the request is issued, and the
			// reply handler uses the remaining count to decide whether another batch follows.
			this._useItems.RemoveRange(0, num);
		}

		private void ResItemStorageMoveReceive(bool _success, EventPacketBase _packet)
		{
			this.SetConnectEnable(false);
			if (_success)
			{
				// Selections remain, so the next batch goes out before any refresh.
				if (this._useItems.Count > 0)
				{
					this.OnExecReceiveEvent(this._useItems);
				}
				else
				{
					// All batches are done: refresh the stored count, after which
					// ResItemStorageMoveReceiveNum reloads the current page.
					this.SetConnectEnable(true);
					this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageMoveReceiveNum));
					this.fieldContext.warehouseManager.ReqItemStorageNum();
				}
			}
			else
			{
				// A failed batch drops the remaining selections.
				this._useItems.Clear();
				// With the manager's web-shop flag set, closing the side menu leads to Destroy
				// instead of a count refresh.
				if (this.fieldContext.warehouseManager.nextWebShop)
				{
					this.sideMenu.Close();
				}
				else
				{
					this.SetConnectEnable(true);
					this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageMoveReceiveNum));
					this.fieldContext.warehouseManager.ReqItemStorageNum();
				}
			}
		}

		/// <summary>
		/// After the count refresh, fetches the clamped current page and hands it to
		/// RefreshItemWarehouseUpdateEvent; a failed count closes the screen.
		/// </summary>
		private void ResItemStorageMoveReceiveNum(bool _success, EventPacketBase _packet)
		{
			this.SetConnectEnable(false);
			if (!_success)
			{
				this.Destroy();
			}
			else
			{
				int currentPageNo = this.warehouseData.GetCurrentPageNo(this.userData.warehouse);
				int maxPageNo = this.warehouseData.GetMaxPageNo(this.userData.warehouse);
				int num = Mathf.Clamp(currentPageNo, 1, maxPageNo);
				int reqItemStorageListStartIndex = this.warehouseData.GetReqItemStorageListStartIndex(num);
				int reqItemStorageListEndIndex = this.warehouseData.GetReqItemStorageListEndIndex(num);
				this.warehouseData.reqItemStorageListStartIndex = reqItemStorageListStartIndex;
				this.warehouseData.resItemStorageListPageEvent = new WarehouseMenu.WarehouseData.ResItemStorageListPageEventDelegate(this.RefreshItemWarehouseUpdateEvent);
				this.ReqItemStorageListPage(reqItemStorageListStartIndex, reqItemStorageListEndIndex);
			}
		}

		/// <summary>
		/// Same batching as OnExecReceiveEvent, for items being sent, with each reply going to
		/// ResItemStorageMoveSend.
		/// </summary>
		private void OnExecSendEvent(List<WarehouseItemList.SelectItemData> _selectItem)
		{
			this._useItems = _selectItem;
			int num = Mathf.Min(this._useItems.Count, 150);
			ItemUniqueIdWithStackParameter[] array = new ItemUniqueIdWithStackParameter[num];
			for (int i = 0; i < array.Length; i++)
			{
				WarehouseItemList.SelectItemData selectItemData = this._useItems[i];
				if (selectItemData != null)
				{
					ItemUniqueIdWithStackParameter itemUniqueIdWithStackParameter = new ItemUniqueIdWithStackParameter();
					itemUniqueIdWithStackParameter.Set(selectItemData.uniqueId, selectItemData.selectedStack);
					array[i] = itemUniqueIdWithStackParameter;
				}
			}
			this.SetConnectEnable(true);
			this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageMoveSend));
			this.fieldContext.warehouseManager.ReqItemStorageMoveSend(array);
			this._useItems.RemoveRange(0, num);
		}

		private void ResItemStorageMoveSend(bool _success, EventPacketBase _packet)
		{
			this.SetConnectEnable(false);
			if (_success)
			{
				if (this._useItems.Count > 0)
				{
					this.OnExecSendEvent(this._useItems);
				}
				else
				{
					// Send mode redraws the list as soon as the last batch succeeds; only the
					// count display waits for the count reply.
					this.itemList.RefreshItemList(WarehouseItemList.ShowMode.Send);
					this.SetConnectEnable(true);
					this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageMoveSendNum));
					this.fieldContext.warehouseManager.ReqItemStorageNum();
				}
			}
			else
			{
				this._useItems.Clear();
				this.itemList.RefreshItemList(WarehouseItemList.ShowMode.Send);
				if (this.fieldContext.warehouseManager.nextWebShop)
				{
					this.sideMenu.Close();
				}
				else
				{
					this.SetConnectEnable(true);
					this.fieldContext.warehouseManager.SetResItemStorageEvent(new WarehouseManager.ResItemStorageEventDelegate(this.ResItemStorageMoveSendNum));
					this.fieldContext.warehouseManager.ReqItemStorageNum();
				}
			}
		}

		/// <summary>
		/// Updates the stored-count and capacity display after a send; Send mode needs no page
		/// reload.
		/// </summary>
		private void ResItemStorageMoveSendNum(bool _success, EventPacketBase _packet)
		{
			this.SetConnectEnable(false);
			if (!_success)
			{
				this.Destroy();
			}
			else
			{
				int allItemCount = this.userData.warehouse.GetAllItemCount();
				int capacity = this.userData.warehouse.GetCapacity();
				this.itemList.SetWarehouseItemCount(allItemCount, capacity);
			}
		}

		/// <summary>
		/// SetConnectEnable calls this with the inverse of the connecting state.
		/// </summary>
		public void SetEnabled(bool enable)
		{
			this.sideMenu.TotalizedEnableStatedChanged(enable);
			this.itemList.TotalizedEnableStatedChanged(enable);
		}

		/// <summary>
		/// Each child is released behind a null check, so a second call finds nothing left to
		/// destroy.
		/// </summary>
		public void Destroy()
		{
			GameMain.Instance.RemovePostUpdatable(this);
			if (this.observer != null)
			{
				this.observer.setDestroyImmediately();
				this.observer = null;
			}
			if (this.moneyWindow != null)
			{
				this.moneyWindow.Destroy();
				this.moneyWindow = null;
			}
			if (this.sideMenu != null)
			{
				this.sideMenu.Destroy();
				this.sideMenu = null;
			}
			if (this.talkWindow != null)
			{
				this.talkWindow.Destroy();
				this.talkWindow = null;
			}
			if (this.itemList != null)
			{
				this.itemList.Destroy();
				this.itemList = null;
			}
			if (this.warehouseData != null)
			{
				this.warehouseData.Clear();
				this.warehouseData = null;
			}
			this.fieldContext = null;
			this.connectingUpdate = false;
			// From here IsFinished reports true, and Show may build the screen again.
			this.active = false;
		}

		public void Update()
		{
			// Children get no input updates while a request is in flight.
			if (this.connectingUpdate)
			{
				return;
			}
			if (this.sideMenu != null)
			{
				this.sideMenu.Update();
			}
			if (this.itemList != null)
			{
				this.itemList.Update();
			}
		}

		public bool IsFinished()
		{
			return !this.active;
		}

		public void CalledChangedScreenSize()
		{
			this.sideMenu.SetSideMenuPosition();
			this.moneyWindow.LocateObject();
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
		}

		/// <summary>
		/// Runs each frame after Update while registered; Destroy unregisters before it clears the
		/// children used here.
		/// </summary>
		public void PostUpdate()
		{
			this.sideMenu.UpdateAnimation();
			this.itemList.UpdateAnimation();
			this.moneyWindow.UpdateAnimation();
		}
	}
}
