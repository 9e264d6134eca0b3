/*
 * Runs an item-selection list in two modes: Receive lists the contents of itemWarehouse, and Send
 * lists the contents of itemBag. Init builds the paged LegacyUIItemList, and Show wires that
 * mode's callbacks, exclusion rule and counts into it. The owner must call Update every frame to
 * poll the sort/filter popup, the number popup and the pager buttons. A press on an item goes
 * through a quantity popup into selectItemList, and the special action button then opens a trade
 * popup whose decision hands that list to the registered receive or send handler. Sort, filter and
 * pager results are passed back out through delegates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	public class WarehouseItemList
		: UIControllableObserverListner
	{
		/// <summary>
		/// Default cap on how many distinct entries may be selected; at int.MaxValue the count test
		/// in the enable checks passes for any list size.
		/// </summary>
		private const int DEFAUIT_MAX_SELECT_ITEM_NUM = int.MaxValue;

		private LegacyUIItemList itemList;
		/// <summary>
		/// Registered with the UIManager in Init and destroyed immediately in Destroy.
		/// </summary>
		private UIControllableObserver observer;		// スクロールビュー動作用
		/// <summary>
		/// Created on first use by the sort or filter buttons, then shared by both categories and
		/// both modes; the category and texts are reset on every open.
		/// </summary>
		private LegacyUISortFilterItem sortFilterPopup;
		/// <summary>
		/// Exists only while a quantity prompt is open; OnSelectItemNumberPopupClose destroys it
		/// and sets it back to null.
		/// </summary>
		private WarehouseSelectNumberPopup selectNumberPopup;
		/// <summary>
		/// Created once, then suspended after decide or cancel and resumed on the next use; it is
		/// destroyed only in Destroy.
		/// </summary>
		private WarehouseTradePopup tradePopup;

		private WarehouseSideMenu sideMenu;
		private FieldMessageResource message;
		private MasterDatas masterDatas;
		private SaveData saveData;
		private ItemBag itemBag;
		private ItemWarehouse itemWarehouse;
		private UICanvas canvas;
		private UIManager manager;
		private LegacyUICreator uiCreator;

		/// <summary>
		/// Selection state shared by the select handlers, the trade popup and the exec handlers,
		/// holding one snapshot per selected unique id. It is created in Init and is null after
		/// Destroy, so every helper that touches it checks for null.
		/// </summary>
		private List<SelectItemData> selectItemList;

		private delegate void SortFilterPopupUpdateEventDelegate(LegacyUISortFilterItem _popup);
		/// <summary>
		/// Per-frame poll hook for the open sort/filter popup; Update calls it while it is
		/// non-null, and the poll methods clear it once the popup closes.
		/// </summary>
		private SortFilterPopupUpdateEventDelegate SortFilterPopupUpdateEvent;

		private delegate void SortFilerPopupDecisionEventDelegate(LegacyUISortFilterItem _popup);
		/// <summary>
		/// Set by whichever sort/filter opener ran last, and invoked after a Decision press so the
		/// result reaches the right mode.
		/// </summary>
		private SortFilerPopupDecisionEventDelegate SortFilerPopupDecisionEvent;

		private delegate void SortFilerPopupCloseEventDelegate(LegacyUISortFilterItem _popup);
		/// <summary>
		/// Every opener in this class sets this to null, so a Close press only restores and closes
		/// the popup.
		/// </summary>
		private SortFilerPopupCloseEventDelegate SortFilerPopupCloseEvent;

		public delegate void OnPagerButtonEventDelegate(int _move);
		private OnPagerButtonEventDelegate onPagerButtonEvent;

		public delegate void OnSelectItemEventDelegate(UIItemListData _itemData);

		public delegate void OnItemWarehouseUpdateEventDelegate();
		private OnItemWarehouseUpdateEventDelegate onItemWarehouseUpdateEvent;

		public delegate void OnExecReceiveAndSendEventDelegate(List<SelectItemData> _selectItem);
		private OnExecReceiveAndSendEventDelegate onExecReceiveEvent;
		private OnExecReceiveAndSendEventDelegate onExecSendEvent;

		public enum ShowMode
		{
			Receive,
			Send,
		}

		/// <summary>
		/// Page deltas passed to onPagerButtonEvent: single arrows move one page, double arrows
		/// move five.
		/// </summary>
		private const int PAGER_RIGHT_ARROW_MOVE = 1;
		private const int PAGER_RIGHT_WARROW_MOVE = 5;
		private const int PAGER_LEFT_ARROW_MOVE = -1;
		private const int PAGER_LEFT_WARROW_MOVE = -5;
		private int maxSelectItemNum = DEFAUIT_MAX_SELECT_ITEM_NUM;

		public WarehouseItemList()
		{
			observer = null;
			itemList = null;
			sortFilterPopup = null;
			selectNumberPopup = null;
			tradePopup = null;

			sideMenu = null;
			message = null;
			masterDatas = null;
			saveData = null;
			itemBag = null;
			itemWarehouse = null;
			canvas = null;
			manager = null;
			uiCreator = null;
			selectItemList = null;

			SortFilterPopupUpdateEvent = null;
			SortFilerPopupDecisionEvent = null;
			SortFilerPopupCloseEvent = null;
			onPagerButtonEvent = null;
			onItemWarehouseUpdateEvent = null;
			onExecReceiveEvent = null;
			onExecSendEvent = null;
			maxSelectItemNum = DEFAUIT_MAX_SELECT_ITEM_NUM;
		}

		/// <summary>
		/// Stores every dependency and must run before Show, Update or any callback, since nearly
		/// every method dereferences itemList, sideMenu or the data sources without checking for
		/// null.
		/// </summary>
		public void Init( UICanvas _canvas, FieldMessageResource _message, MasterDatas _masterDatas
						, SaveData _saveData, ItemBag _itemBag, ItemWarehouse _itemWarehouse
						, WarehouseSideMenu _sideMenu, UIManager _manager, LegacyUICreator _uiCreator )
		{
			message = _message;
			masterDatas = _masterDatas;
			saveData = _saveData;
			itemBag = _itemBag;
			itemWarehouse = _itemWarehouse;
			sideMenu = _sideMenu;

			canvas = _canvas;
			manager = _manager;
			uiCreator = _uiCreator;

			selectItemList = new List<SelectItemData>();

			SortFilterPopupUpdateEvent = null;
			SortFilerPopupDecisionEvent = null;
			SortFilerPopupCloseEvent = null;

            observer = new UIControllableObserver(_canvas, this);   // スクロールビュー動作用
			manager.instantiateAndAdd( observer );

			// LayoutFlag.PageControl provides the pageControl whose push flags Update polls.
			itemList = new LegacyUIItemList(_canvas, _message,
											LegacyUIItemList.LayoutFlag.PageControl,
											_masterDatas, _saveData, null, _uiCreator);
			itemList.SetSortButtonActive(true);
			itemList.SetFilterButtonActive(true);
			itemList.SetSpecialActionButtonActive(true);
			itemList.pointerUpCallBack = null;
			itemList.pointerUpSortButtonCallBack = null;
			itemList.pointerUpFilterButtonCallBack = null;
			itemList.pointerUpSpecialButtonCallBack = null;
			// The special action button starts hidden and is shown only once a selection exists.
			itemList.SetSpecialActionButtonActive(false);
			// Starts at one page; in Receive mode the real page count arrives through
			// SetWarehousePageNo.
			itemList.pageControl.SetPages(1);
			itemList.pageControl.SetCurrentPage(1);

			// Needs both itemList and canvas, so it runs only after they have been assigned.
			SetPosition();
		}

		/// <summary>
		/// Rebinds every itemList callback for the chosen mode and clears any earlier selection, so
		/// switching modes never carries selected items across.
		/// </summary>
		public void Show( ShowMode _showMode )
		{
			itemList.StartOpenAnimation();

			switch( _showMode )
			{
				//------------
				// アイテム引き出し
				case ShowMode.Receive:
					{
						itemList.SetTitle(GetMessage(4));
						// Runs for each button as the list draws, setting its selected state and
						// stack text.
						itemList.SetOnItemListUpdateCallBack(OnItemListUpdateReceive);
						// Items for which IsExcludeReceiveItem returns true are left out of the
						// list.
						itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemWarehouse, IsExcludeReceiveItem);

						itemList.pointerUpSpecialButtonCallBack = ExecSelectItemReceive;
						itemList.SetSpecialButtonName(GetMessage(6));
						itemList.SetSpecialActionButtonActive(false);

						ClearSelectItemList();
						itemList.pointerUpCallBack = OnSelectItemReceive;

						itemList.SetEnableUnselectedButton(IsReceiveEnableUnselectedButton);

						itemList.pointerUpSortButtonCallBack = OnSortReceiveItem;
						itemList.pointerUpFilterButtonCallBack = OnFilterReceiveItem;

						// Shows the warehouse fill as the item count against the capacity.
						itemList.SetCount(itemWarehouse.GetAllItemCount(), itemWarehouse.GetCapacity());
					}
					break;

				//------------
				// アイテム搬入
				case ShowMode.Send:
					{
						itemList.SetTitle(GetMessage(10));
						itemList.SetOnItemListUpdateCallBack(OnItemListUpdateSend);
						itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemBag, IsExcludeSendItem);

						itemList.pointerUpSpecialButtonCallBack = ExecSelectItemSend;
						itemList.SetSpecialButtonName(GetMessage(12));
						itemList.SetSpecialActionButtonActive(false);

						ClearSelectItemList();
						itemList.pointerUpCallBack = OnSelectItemSend;

						itemList.SetEnableUnselectedButton(IsSendEnableUnselectedButton);

						itemList.pointerUpSortButtonCallBack = OnSortSendItem;
						itemList.pointerUpFilterButtonCallBack = OnFilterSendItem;

						// The bag count comes from GetUIItemNum with master data rather than a raw
						// count, and the pager collapses to a single page because the bag list is
						// not paged here.
						itemList.SetCount(itemBag.GetUIItemNum( masterDatas ), itemBag.maxNum);
						itemList.pageControl.SetPages(1);
						itemList.pageControl.SetCurrentPage(1);
					}
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// If the sort/filter popup was ever created, its current sort type and filter data are
		/// written into both itemWarehouse and itemList after DeselectAll, so the next Show starts
		/// with the same ordering.
		/// </summary>
		public void Close()
		{
			itemList.StartCloseAnimation();

			if ( sortFilterPopup != null )
			{
				sortFilterPopup.DeselectAll();
				ItemSortType sortType = (ItemSortType)sortFilterPopup.GetSelectedType();
				SortFilterTypeData[] filterList = sortFilterPopup.GetFilterData();
				itemWarehouse.SetSortType(sortType);
				itemWarehouse.SetFilterType(filterList);

				itemList.SetSortType(sortType);
				itemList.SetFilterList(filterList);
			}
		}

		/// <summary>
		/// Must be called once per frame: it advances the list and the popups, then handles at most
		/// one pager press, checked in the order top, previous, next, last.
		/// </summary>
		public void Update()
		{
			if ( itemList != null )
			{
				itemList.Update();
			}

			if ( sortFilterPopup != null )
			{
				sortFilterPopup.Update();
				if ( SortFilterPopupUpdateEvent != null )
				{
					// Dispatches to SortPopupUpdate or FilterPopupUpdate, whichever the last
					// opener assigned.
					SortFilterPopupUpdateEvent(sortFilterPopup);
				}
			}

			if ( selectNumberPopup != null )
			{
				selectNumberPopup.Update();
			}

			if (itemList != null)
			{
				if (itemList.pageControl.GetTopPagePushedFlag())
				{
					SoundManager.PlaySE( 1004 );
					OnPagerButtonLeftWArrow();
				}
				else
				if (itemList.pageControl.GetPrevPagePushedFlag())
				{
					SoundManager.PlaySE( 1004 );
					OnPagerButtonLeftArrow();
				}
				else
				if (itemList.pageControl.GetNextPagePushedFlag())
				{
					SoundManager.PlaySE( 1004 );
					OnPagerButtonRightArrow();
				}
				else
				if (itemList.pageControl.GetLastPagePushedFlag())
				{
					SoundManager.PlaySE( 1004 );
					OnPagerButtonRightWArrow();
				}
			}
		}
		public void UpdateAnimation()
		{
		}

		/// <summary>
		/// Tears down owned UI in a set order: the observer and the trade popup are destroyed
		/// immediately, the list and the popups through Destroy, and then every reference and
		/// delegate is cleared. After this the instance must not be shown again without another
		/// Init.
		/// </summary>
		public void Destroy()
		{
			if ( observer != null )
			{
				observer.setDestroyImmediately();	// スクロールビュー動作用
				observer = null;
			}

			if ( itemList != null )
			{
				itemList.Destroy();
				itemList = null;
			}

			if ( sortFilterPopup != null )
			{
				sortFilterPopup.Destroy();
				sortFilterPopup = null;
			}

			if ( selectNumberPopup != null )
			{
				selectNumberPopup.Destroy();
				selectNumberPopup = null;
			}

			if( tradePopup != null )
			{
				tradePopup.setDestroyImmediately();
				tradePopup = null;
			}

			sideMenu = null;

			// The list is emptied before the reference is dropped, so anyone still holding it sees
			// no stale selections.
			ClearSelectItemList();
			onPagerButtonEvent = null;
			onItemWarehouseUpdateEvent = null;
			onExecReceiveEvent = null;
			onExecSendEvent = null;

			selectItemList = null;
			SortFilterPopupUpdateEvent = null;
			SortFilerPopupDecisionEvent = null;
			SortFilerPopupCloseEvent = null;

			uiCreator = null;
			manager = null;
			canvas = null;
			masterDatas = null;
			saveData = null;
			itemBag = null;
			itemWarehouse = null;
			message = null;
		}

		/// <summary>
		/// Reloads the list after items have moved. It keeps the previous scroll position but drops
		/// every selection and hides the action button, since the selected entries may no longer
		/// exist.
		/// </summary>
		public void RefreshItemList( ShowMode _showMode )
		{
			switch( _showMode )
			{
				//------------
				// アイテム引き出し
				case ShowMode.Receive:
					{
						itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemWarehouse, IsExcludeReceiveItem);
						itemList.SetPrevScrollPosition();
						itemList.SetCount(itemWarehouse.GetAllItemCount(), itemWarehouse.GetCapacity());
						itemList.SetSpecialActionButtonActive(false);
						ClearSelectItemList();
						itemList.SetEnableUnselectedButton(IsReceiveEnableUnselectedButton);
					}
					break;

				//------------
				// アイテム搬入
				case ShowMode.Send:
					{
						itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemBag, IsExcludeSendItem);
						itemList.SetPrevScrollPosition();
						itemList.SetCount(itemBag.GetUIItemNum(masterDatas), itemBag.maxNum);
						itemList.SetSpecialActionButtonActive(false);
						ClearSelectItemList();
						itemList.SetEnableUnselectedButton(IsSendEnableUnselectedButton);
					}
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Reloads the list without dropping the selection; SetSelectItemData puts the stored
		/// selections back onto the freshly built entries.
		/// </summary>
		public void UpdateItemList( ShowMode _showMode )
		{
			switch( _showMode )
			{
				//------------
				// アイテム引き出し
				case ShowMode.Receive:
					{
						itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemWarehouse, IsExcludeReceiveItem);
						itemList.SetCount(itemWarehouse.GetAllItemCount(), itemWarehouse.GetCapacity());
						itemList.SetSelectItemData(selectItemList);
					}
					break;

				//------------
				// アイテム搬入
				case ShowMode.Send:
					{
						itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemBag, IsExcludeSendItem);
						itemList.SetCount(itemBag.GetUIItemNum(masterDatas), itemBag.maxNum);
						itemList.SetSelectItemData(selectItemList);
					}
					break;

				default:
					break;
			}
		}


		//-----------------------
		// 倉庫ページ番号セット用
		//-----------------------
		public void SetWarehousePageNo( int _page, int _maxPage )
		{
			itemList.pageControl.SetPages(_maxPage);
			itemList.pageControl.SetCurrentPage(_page);
		}

		// 倉庫個数セット
		public void SetWarehouseItemCount( int _count, int _maxCount )
		{
			// Passes uiCreator along because the list builds the count display itself.
			itemList.SetWarehouseItemCount( _count, _maxCount, uiCreator );
		}


		// 倉庫ページ番号更新
		// _move: 移動数 [ 右矢印:+1, 右Ｗ矢印:+5, 左矢印:-1, 左Ｗ矢印:-5 ]
		public void SetOnPagerButtonEvent( OnPagerButtonEventDelegate _event )
		{
			onPagerButtonEvent = _event;
		}


		public void SetOnItemWarehouseUpdateEvent(OnItemWarehouseUpdateEventDelegate _event)
		{
			onItemWarehouseUpdateEvent = _event;
		}

		//--------------------------------
		// ぶんどり
		//--------------------------------
		public void SetOnExecReceiveEvent(OnExecReceiveAndSendEventDelegate _event)
		{
			onExecReceiveEvent = _event;
		}

		//--------------------------------
		// おさめる
		//--------------------------------
		public void SetOnExecSendEvent(OnExecReceiveAndSendEventDelegate _event)
		{
			onExecSendEvent = _event;
		}

		/// <summary>
		/// Starts from an empty string, then always replaces it with the warehouse menu message for
		/// the given id.
		/// </summary>
		private string GetMessage(int _id)
		{
			string text = string.Empty;

			if (text != null)
			{
				text = message.warehouseMenuMessage.GetMessage(_id);
			}

			return text;
		}

		//------------------------------------------------------------
		// ぶんどり
		//------------------------------------------------------------
		private void OnItemListUpdateReceive(LegacyUIItemButton _button, UIItemListData _itemData)
		{
			if (_itemData.masterData.IsEquipSlotCore() && _itemData.masterData.IsStack())
			{
				int attachEquipStack = itemWarehouse.GetAttachEquipSlotCount(_itemData.uniqueData.uniqueId);
				_itemData.itemStack = _itemData.uniqueData.stack - attachEquipStack;
			}
			_button.SetSelected(_itemData.selected);
			if (_itemData.selected)
			{
				_button.SetButtonType(LegacyUIItemButton.ButtonType.Remove);
			}
			else
			{
				_button.SetButtonType(LegacyUIItemButton.ButtonType.Select);
			}
			_button.SetHelp(false);
			_button.SetEnabled(true);

			string itemStackText = GetItemStackText(_itemData);
			_button.SetItemStack(itemStackText);

			// Re-runs the enable rule for this single button, so a newly drawn row reflects the
			// current bag room.
			itemList.SetEnableUnselectedButton(IsReceiveEnableUnselectedButton, _button);
		}

		/// <summary>
		/// Only a Use press acts. On an unselected item it asks for a quantity; on a selected item
		/// it undoes the selection and restores the button.
		/// </summary>
		private void OnSelectItemReceive(UIItemListData _itemData, LegacyUIItemButton.PushedButtonType _pushedButtonType)
		{
			// 直接ボタンを押下
			if (_pushedButtonType == LegacyUIItemButton.PushedButtonType.Use)
			{
				SoundManager.PlaySE(1004);
				LegacyUIItemButton button = itemList.GetItemButton(_itemData.uniqueData.uniqueId);
				
				if (!_itemData.selected)
				{
					// 選択されていないので、数値入力ポップアップを表示する
					ShowSelectItemNumberPopup(_itemData, new WarehouseSelectNumberPopup.OnDecisionEventDelegate(OnReceiveSelectItemNumberPopupDecision));
				}
				else
				{
					// 選択キャンセル
					_itemData.selected = false;
					// The selected stack is reset before GetItemStackText runs, so the text falls
					// back to the plain count.
					_itemData.selectedStack = 0;
					RemoveSelectItemList(_itemData);

					string itemStackText = GetItemStackText(_itemData);
					button.SetItemStack(itemStackText);

					button.SetSelected(false);
					button.SetButtonType(LegacyUIItemButton.ButtonType.Select);

					// 決定ボタン表示状態を変更
					itemList.SetSpecialActionButtonActive(GetSelectItemNum() > 0);

					// Removing an item frees bag room, so every unselected button is re-checked.
					itemList.SetEnableUnselectedButton(IsReceiveEnableUnselectedButton);
				}
			}
		}

		/// <summary>
		/// Opens the trade popup on canvas 26 with the selection as the receive side, and disables
		/// the list and the side menu so they can't be changed while the trade is open.
		/// </summary>
		private void ExecSelectItemReceive()
		{
			if( tradePopup == null )
			{
				tradePopup = new WarehouseTradePopup( UICanvasManager.getInstance().getCanvas( 26 ), message, masterDatas );
				manager.instantiateAndAdd( tradePopup );
			}
			else
			{
				tradePopup.resume();
			}

			tradePopup.SetTitle(GetMessage(7));
			tradePopup.SetOnDecideEvent( SelectItemReceiveDecide );
			tradePopup.SetOnCancelEvent( SelectItemReceiveCancel );
			// For Receive, the selection goes in the first item slot and the second is null; Send
			// uses the reverse.
			tradePopup.SetTradeData( TradeType.None, selectItemList.ToArray(), null );

			TotalizedEnableStatedChanged( false );
		}

		/// <summary>
		/// Suspends the popup and then hands the selection to the external receive handler, which
		/// does the actual work.
		/// </summary>
		private void SelectItemReceiveDecide()
		{
			tradePopup.setSuspendImmediately();
			if( onExecReceiveEvent != null )
			{
				onExecReceiveEvent( selectItemList );
			}
		}

		/// <summary>
		/// Cancel keeps the selection as it is and only unlocks the list and the side menu again.
		/// </summary>
		private void SelectItemReceiveCancel()
		{
			tradePopup.setSuspendImmediately();

			TotalizedEnableStatedChanged( true );
		}

		//------------------------------------------------------------
		// しまう
		//------------------------------------------------------------
		private void OnItemListUpdateSend(LegacyUIItemButton _button, UIItemListData _itemData)
		{
			if (_itemData.masterData.IsEquipSlotCore() && _itemData.masterData.IsStack())
			{
				int attachEquipStack = itemBag.GetAttachEquipSlotCount(_itemData.uniqueData.uniqueId);
				_itemData.itemStack = _itemData.uniqueData.stack - attachEquipStack;
			}
			_button.SetSelected(_itemData.selected);
			if (_itemData.selected)
			{
				_button.SetButtonType(LegacyUIItemButton.ButtonType.Remove);
			}
			else
			{
				_button.SetButtonType(LegacyUIItemButton.ButtonType.Select);
			}
			_button.SetHelp(false);
			_button.SetEnabled(true);

			string itemStackText = GetItemStackText(_itemData);
			_button.SetItemStack(itemStackText);

			itemList.SetEnableUnselectedButton(IsSendEnableUnselectedButton, _button);
		}

		/// <summary>
		/// Send-mode counterpart of OnSelectItemReceive, using the warehouse-capacity enable rule.
		/// </summary>
		private void OnSelectItemSend(UIItemListData _itemData, LegacyUIItemButton.PushedButtonType _pushedButtonType)
		{
			// 直接ボタンを押下
			if (_pushedButtonType == LegacyUIItemButton.PushedButtonType.Use)
			{
				SoundManager.PlaySE(1004);
				LegacyUIItemButton button = itemList.GetItemButton(_itemData.uniqueData.uniqueId);
				
				if (!_itemData.selected)
				{
					// 選択されていないので、数値入力ポップアップを表示する
					ShowSelectItemNumberPopup(_itemData, new WarehouseSelectNumberPopup.OnDecisionEventDelegate(OnSendSelectItemNumberPopupDecision));
				}
				else
				{
					// 選択キャンセル
					_itemData.selected = false;
					_itemData.selectedStack = 0;
					RemoveSelectItemList(_itemData);

					string itemStackText = GetItemStackText(_itemData);
					button.SetItemStack(itemStackText);

					button.SetSelected(false);
					button.SetButtonType(LegacyUIItemButton.ButtonType.Select);

					// 決定ボタン表示状態を変更
					itemList.SetSpecialActionButtonActive(GetSelectItemNum() > 0);

					itemList.SetEnableUnselectedButton(IsSendEnableUnselectedButton);
				}
			}
		}

		/// <summary>
		/// Send-mode counterpart of ExecSelectItemReceive, with its own title and the selection
		/// passed as the second trade item set.
		/// </summary>
		private void ExecSelectItemSend()
		{
			if( tradePopup == null )
			{
				tradePopup = new WarehouseTradePopup( UICanvasManager.getInstance().getCanvas( 26 ), message, masterDatas );
				manager.instantiateAndAdd( tradePopup );
			}
			else
			{
				tradePopup.resume();
			}

			tradePopup.SetTitle(GetMessage(13));
			tradePopup.SetOnDecideEvent( SelectItemSendDecide );
			tradePopup.SetOnCancelEvent( SelectItemSendCancel );
			tradePopup.SetTradeData( TradeType.None, null, selectItemList.ToArray() );

			TotalizedEnableStatedChanged( false );
		}

		/// <summary>
		/// The popup is suspended before the handler runs, so the handler may start another UI
		/// flow.
		/// </summary>
		private void SelectItemSendDecide()
		{
			tradePopup.setSuspendImmediately();

			if( onExecSendEvent != null )
			{
				onExecSendEvent( selectItemList );
			}
		}

		private void SelectItemSendCancel()
		{
			tradePopup.setSuspendImmediately();

			TotalizedEnableStatedChanged( true );
		}

		
		//------------------------------------------------------------
		// ぶんどりポップアップ
		//------------------------------------------------------------
		private void OnSortReceiveItem()
		{
			if (sortFilterPopup == null)
			{
				sortFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), message, uiCreator);
			}
			sortFilterPopup.SetSortFilterTypeCategory(SortFilterTypeCategory.Sort);
			sortFilterPopup.CreateItemSortText();
			sortFilterPopup.SetSelectedIndexByTag((int)itemList.GetSortType());

			sortFilterPopup.Open();
			
			SortFilterPopupUpdateEvent = SortPopupUpdate;
			SortFilerPopupDecisionEvent = OnReceiveItemSortPopupDecision;
			SortFilerPopupCloseEvent = null;
			
			TotalizedEnableStatedChanged( false );
		}

		/// <summary>
		/// Receive sorting is stored on itemWarehouse as well as the list; the external update
		/// event then reloads the warehouse data, presumably through UpdateItemList.
		/// </summary>
		private void OnReceiveItemSortPopupDecision(LegacyUISortFilterItem _popup)
		{
			ItemSortType sortType = (ItemSortType)_popup.GetSelectedType();
			itemWarehouse.SetSortType(sortType);
			itemList.SetSortType(sortType);

			if (onItemWarehouseUpdateEvent != null)
			{
				onItemWarehouseUpdateEvent();
			}
		}

		/// <summary>
		/// Uses the warehouse filter texts and seeds the popup with the list's current filter.
		/// </summary>
		private void OnFilterReceiveItem()
		{
			if (sortFilterPopup == null)
			{
				sortFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(26), message, uiCreator);
			}
			sortFilterPopup.SetSortFilterTypeCategory(SortFilterTypeCategory.Filter);
			sortFilterPopup.CreateWarehouseFilterText();
			sortFilterPopup.SetFilterData(itemList.GetFilterList());

			sortFilterPopup.Open();
			
			SortFilterPopupUpdateEvent = FilterPopupUpdate;
			SortFilerPopupDecisionEvent = OnReceiveItemFilterPopupDecision;
			SortFilerPopupCloseEvent = null;
			
			TotalizedEnableStatedChanged( false );
		}

		/// <summary>
		/// Filters are stored on itemWarehouse and then applied through the external update event,
		/// in the same way as the sort decision.
		/// </summary>
		private void OnReceiveItemFilterPopupDecision(LegacyUISortFilterItem _popup)
		{
			SortFilterTypeData[] filterList = _popup.GetFilterData();
			itemWarehouse.SetFilterType(filterList);
			itemList.SetFilterList(filterList);

			if (onItemWarehouseUpdateEvent != null)
			{
				onItemWarehouseUpdateEvent();
			}
		}

		//------------------------------------------------------------
		// しまうポップアップ
		//------------------------------------------------------------
		private void OnSortSendItem()
		{
			if (sortFilterPopup == null)
			{
				sortFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), message, uiCreator);
			}
			sortFilterPopup.SetSortFilterTypeCategory(SortFilterTypeCategory.Sort);
			sortFilterPopup.CreateItemSortText();
			sortFilterPopup.SetSelectedIndexByTag((int)itemList.GetSortType());

			sortFilterPopup.Open();
			
			SortFilterPopupUpdateEvent = SortPopupUpdate;
			SortFilerPopupDecisionEvent = OnSendItemSortPopupDecision;
			SortFilerPopupCloseEvent = null;
			
			TotalizedEnableStatedChanged( false );
		}

		/// <summary>
		/// Send sorting is kept only on the list; the bag list is rebuilt here directly, and the
		/// selections are restored afterwards so they survive the reload.
		/// </summary>
		private void OnSendItemSortPopupDecision(LegacyUISortFilterItem _popup)
		{
			ItemSortType sortType = (ItemSortType)_popup.GetSelectedType();
			itemList.SetSortType(sortType);

			itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemBag, IsExcludeSendItem);
			itemList.SetSelectItemData(selectItemList);
		}

		private void OnFilterSendItem()
		{
			if (sortFilterPopup == null)
			{
				sortFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(26), message, uiCreator);
			}
			sortFilterPopup.SetSortFilterTypeCategory(SortFilterTypeCategory.Filter);
			// Send mode uses the general item filter texts, not the warehouse ones.
			sortFilterPopup.CreateItemFilterText();
			sortFilterPopup.SetFilterData(itemList.GetFilterList());

			sortFilterPopup.Open();
			
			SortFilterPopupUpdateEvent = FilterPopupUpdate;
			SortFilerPopupDecisionEvent = OnSendItemFilterPopupDecision;
			SortFilerPopupCloseEvent = null;
			
			TotalizedEnableStatedChanged( false );
		}

		/// <summary>
		/// Applied directly and the bag list rebuilt; IsExcludeSendItem reads the new filter
		/// through LegacyUISortFilterItem.IsSkipFilter.
		/// </summary>
		private void OnSendItemFilterPopupDecision(LegacyUISortFilterItem _popup)
		{
			SortFilterTypeData[] filterList = _popup.GetFilterData();
			itemList.SetFilterList(filterList);

			itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, itemBag, IsExcludeSendItem);
			itemList.SetSelectItemData(selectItemList);
		}

		//------------------------------------------------------------
		// ソートポップアップ監視用
		//------------------------------------------------------------
		private void SortPopupUpdate(LegacyUISortFilterItem _popup)
		{
			LegacyUIPopupWindow.PushedButtonType pushedButtonType = _popup.GetPushedButtonType();
			switch (pushedButtonType)
			{
				case LegacyUIPopupWindow.PushedButtonType.None:
					break;

				case LegacyUIPopupWindow.PushedButtonType.Close:
				{
					_popup.RestoreSelectedIndex();
					_popup.Close();
					SortFilterPopupUpdateEvent = null;
					TotalizedEnableStatedChanged( true );
					if (SortFilerPopupCloseEvent != null)
					{
						SortFilerPopupCloseEvent(_popup);
					}
				}
				break;

				case LegacyUIPopupWindow.PushedButtonType.Decision:
				{
					_popup.Close();
					SortFilterPopupUpdateEvent = null;
					TotalizedEnableStatedChanged( true );
					if (SortFilerPopupDecisionEvent != null)
					{
						SortFilerPopupDecisionEvent(_popup);
					}
				}
				break;

				default:
				break;
			}
		}

		//------------------------------------------------------------
		// フィルタポップアップ監視用
		//------------------------------------------------------------
		private void FilterPopupUpdate(LegacyUISortFilterItem _popup)
		{
			LegacyUIPopupWindow.PushedButtonType pushedButtonType = _popup.GetPushedButtonType();
			switch (pushedButtonType)
			{
				case LegacyUIPopupWindow.PushedButtonType.None:
					break;

				case LegacyUIPopupWindow.PushedButtonType.Close:
				{
					_popup.RestoreSelectedIndex();
					_popup.Close();
					SortFilterPopupUpdateEvent = null;
					TotalizedEnableStatedChanged( true );
					if (SortFilerPopupCloseEvent != null)
					{
						SortFilerPopupCloseEvent(_popup);
					}
				}
				break;

				case LegacyUIPopupWindow.PushedButtonType.Decision:
				{
					_popup.Close();
					SortFilterPopupUpdateEvent = null;
					TotalizedEnableStatedChanged( true );
					if (SortFilerPopupDecisionEvent != null)
					{
						SortFilerPopupDecisionEvent(_popup);
					}
				}
				break;

				default:
				break;
			}
		}

		//------------------------------------------------------------
		// 選択数ポップアップ
		//------------------------------------------------------------
		private void ShowSelectItemNumberPopup(UIItemListData _uiItemListData, WarehouseSelectNumberPopup.OnDecisionEventDelegate _event)
		{
			int num = _uiItemListData.itemStack;
			if (num > 1)
			{
				if (selectNumberPopup == null)
				{
					selectNumberPopup = new WarehouseSelectNumberPopup();
					// The decision handler is bound only when the popup is created, and the popup
					// is destroyed on every close, so each prompt gets the handler for the current
					// mode.
					selectNumberPopup.SetOnDecisionEvent(_event);
					selectNumberPopup.SetOnCancelEvent(null);
					selectNumberPopup.SetOnCloseEvent(OnSelectItemNumberPopupClose);
				}
				TotalizedEnableStatedChanged( false );
				selectNumberPopup.Show(_uiItemListData.uniqueData, num, message, manager);
			}
			else if (num > 0)
			{
				// stack数が１個の場合は問い合わせなし
				_event(_uiItemListData.uniqueData.uniqueId, 1);
			}
		}

		//------------------------------------------------------------
		// ぶんどり数量ポップアップ選択結果
		//------------------------------------------------------------
		private void OnReceiveSelectItemNumberPopupDecision(long _uniqueItemId, int _number)
		{
			UIItemListData uiItemData = GetUIItemListData(_uniqueItemId);
			if (uiItemData != null)
			{
				uiItemData.selected = true;
				uiItemData.selectedStack = _number;
				// Duplicates aren't checked here; this path is only reached for an item whose
				// selected flag was false.
				AddSelectItemList(uiItemData);
				
				LegacyUIItemButton button = itemList.GetItemButton(_uniqueItemId);
				if (button != null)
				{
					string itemStackText = GetItemStackText(uiItemData);
					button.SetItemStack(itemStackText);

					button.SetSelected(true);
					button.SetButtonType(LegacyUIItemButton.ButtonType.Remove);
				}

				// 決定ボタン表示状態を変更
				itemList.SetSpecialActionButtonActive(GetSelectItemNum() > 0);
				itemList.SetEnableUnselectedButton(IsReceiveEnableUnselectedButton);
			}
		}

		//------------------------------------------------------------
		// しまう数量ポップアップ選択結果
		//------------------------------------------------------------
		private void OnSendSelectItemNumberPopupDecision(long _uniqueItemId, int _number)
		{
			UIItemListData uiItemData = GetUIItemListData(_uniqueItemId);
			if (uiItemData != null)
			{
				uiItemData.selected = true;
				uiItemData.selectedStack = _number;
				AddSelectItemList(uiItemData);
				
				LegacyUIItemButton button = itemList.GetItemButton(_uniqueItemId);
				if (button != null)
				{
					string itemStackText = GetItemStackText(uiItemData);
					button.SetItemStack(itemStackText);

					button.SetSelected(true);
					button.SetButtonType(LegacyUIItemButton.ButtonType.Remove);
				}

				// 決定ボタン表示状態を変更
				itemList.SetSpecialActionButtonActive(GetSelectItemNum() > 0);
				itemList.SetEnableUnselectedButton(IsSendEnableUnselectedButton);
			}
		}

		//------------------------------------------------------------
		// 選択数ポップアップ閉時
		//------------------------------------------------------------
		private void OnSelectItemNumberPopupClose()
		{
			TotalizedEnableStatedChanged( true );

			if (selectNumberPopup != null)
			{
				selectNumberPopup.Destroy();
				selectNumberPopup = null;
			}
		}

		//------------------------------------------------------------
		// ページCTRボタン: ->|
		//------------------------------------------------------------
		private void OnPagerButtonRightArrow()
		{
			if (onPagerButtonEvent != null)
			{
				onPagerButtonEvent(PAGER_RIGHT_ARROW_MOVE);
			}
		}

		//------------------------------------------------------------
		// ページCTRボタン: ->>|
		//------------------------------------------------------------
		private void OnPagerButtonRightWArrow()
		{
			if (onPagerButtonEvent != null)
			{
				onPagerButtonEvent(PAGER_RIGHT_WARROW_MOVE);
			}
		}

		//------------------------------------------------------------
		// ページCTRボタン: |<-
		//------------------------------------------------------------
		private void OnPagerButtonLeftArrow()
		{
			if (onPagerButtonEvent != null)
			{
				onPagerButtonEvent(PAGER_LEFT_ARROW_MOVE);
			}
		}

		//------------------------------------------------------------
		// ページCTRボタン: |<<-
		//------------------------------------------------------------
		private void OnPagerButtonLeftWArrow()
		{
			if (onPagerButtonEvent != null)
			{
				onPagerButtonEvent(PAGER_LEFT_WARROW_MOVE);
			}
		}

		//------------------------------------------------------------
		// 座標セット
		//------------------------------------------------------------
		private void SetPosition()
		{
			if (itemList != null)
			{
				if (canvas != null)
				{
					const float expoOfs = 16;	// 処理系で１６ピクセル展開しているため、座標計算に考慮する.

					float curLeft = canvas.getCoords().getLeftX();
					float curBottom = canvas.getCoords().getBottomY();
					float curWidth = 160;
					float posXCenter = curLeft + curWidth - expoOfs;

					// 中寄せ
					itemList.SetPosition(posXCenter + itemList.GetSize().x * 0.5f, curBottom + itemList.GetSize().y * 0.5f - 2 );
				}
			}
		}

		//------------------------------------------------------------
		// アイテムデータ取得
		//------------------------------------------------------------
		private UIItemListData GetUIItemListData(long _uniqueItemId)
		{
			for (int i = 0; i < itemList.GetDataCount(); i++)
			{
				UIItemListData itemListData = itemList.GetData(i);
				if (itemListData != null)
				{
					if (itemListData.uniqueData.uniqueId == _uniqueItemId)
					{
						return itemListData;
					}
				}
			}
			return null;
		}

		//------------------------------------------------------------
		// 所持数文字列取得
		//------------------------------------------------------------
		private string GetItemStackText(UIItemListData _uiItemListData)
		{
			if (_uiItemListData.masterData.IsStack())
			{
				if (_uiItemListData.selected && _uiItemListData.selectedStack > 0)
				{
					string message = this.message.presentMenuMessage.GetMessage( PresentMenuMsgNo.PRESENT_MENU_MSG_LIST_SELECTED );
					return TextUtil.Replace( message, _uiItemListData.itemStack.ToString(), (_uiItemListData.itemStack - _uiItemListData.selectedStack).ToString() );
				}
				else
				{
					string message = this.message.fieldMessage.GetMessage( 1003 );
					return TextUtil.Replace( message, _uiItemListData.itemStack.ToString() );
				}
			}
			else
			{
				return string.Empty;
			}
		}

		//------------------------------------------------------------
		// 選択アイテムクリア
		//------------------------------------------------------------
		private void ClearSelectItemList()
		{
			if (selectItemList != null)
			{
				selectItemList.Clear();
			}
		}

		//------------------------------------------------------------
		// 選択アイテム追加
		//------------------------------------------------------------
		private bool AddSelectItemList(UIItemListData _uiItemListData)
		{
			if (selectItemList != null)
			{
				selectItemList.Add(new SelectItemData(_uiItemListData));
				return true;
			}
			else
			{
				return false;
			}
		}

		//------------------------------------------------------------
		// 選択アイテム除去
		//------------------------------------------------------------
		private bool RemoveSelectItemList(UIItemListData _uiItemListData)
		{
			if (selectItemList != null)
			{
				for (int i = 0; i < selectItemList.Count; i++)
				{
					if (selectItemList[i].uniqueId == _uiItemListData.uniqueData.uniqueId)
					{
						selectItemList.RemoveAt(i);
						return true;
					}
				}
			}
			return false;
		}

		//------------------------------------------------------------
		// 選択アイテム個数
		//------------------------------------------------------------
		private int GetSelectItemNum()
		{
			int num = 0;
			if (selectItemList != null)
			{
				num = selectItemList.Count;
			}
			return num;
		}

		//------------------------------------------------------------
		// ソート・フィルタ判定: 引き出し
		//------------------------------------------------------------
		private bool IsExcludeReceiveItem(UniqueItemData _uniqueItemData, ItemData _itemData, SortFilterTypeData[] _filterList)
		{
			if (_itemData.IsEquipSlotCore())
			{
				if (_itemData.IsStack())
				{
					int attachEquipStack = itemWarehouse.GetAttachEquipSlotCount(_uniqueItemData.uniqueId);
					if (_uniqueItemData.stack - attachEquipStack < 1)
					{
						return true;
					}
				}
				else
				{
					if (itemWarehouse.IsAttachEquipSlot(_uniqueItemData.uniqueId))
					{
						return true;
					}
				}
			}

			return false;
		}	

		//------------------------------------------------------------
		// ソート・フィルタ判定: 搬入
		//------------------------------------------------------------
		private bool IsExcludeSendItem(UniqueItemData _uniqueItemData, ItemData _itemData, SortFilterTypeData[] _filterList)
		{
			if (!_itemData.IsShownInItemBag())
			{
				return true;
			}

			if (!_itemData.IsWarehouse())
			{
				return true;
			}

			int equipCharaId = saveData.GetEquipCharacterId(_uniqueItemData.uniqueId);
			if (equipCharaId != (int)CharacterData.Id.INVALID)
			{
				return true;
			}

			if (_itemData.IsEquipSlotCore())
			{
				if (_itemData.IsStack())
				{
					int attachEquipStack = itemBag.GetAttachEquipSlotCount(_uniqueItemData.uniqueId);
					if (_uniqueItemData.stack - attachEquipStack < 1)
					{
						return true;
					}
				}
				else
				{
					if (itemBag.IsAttachEquipSlot(_uniqueItemData.uniqueId))
					{
						return true;
					}
				}
			}
			
			if (LegacyUISortFilterItem.IsSkipFilter(_itemData, _filterList))
			{
				return true;
			}

			return false;
		}


		//-------------------------------
		// 選択不可判定：ぶんどりメニュー
		//-------------------------------
		private bool IsReceiveEnableUnselectedButton(LegacyUIItemButton _button)
		{
			// 既に選択されているボタンは無効にしない
			if (_button.itemData.selected)
			{
				return true;
			}

			// バッグに余裕があったら選択できる
			if (GetSelectItemNum() < maxSelectItemNum &&
				itemBag.GetUIItemNum(masterDatas) + GetSelectItemNum() < itemBag.maxNum)
			{
				return true;
			}

			// バッグに余裕が無いが、消費容量0のアイテムなら選択できる
			if (_button.itemData.masterData.bagSlotConsumption <= 0)
			{
				return true;
			}

			if (_button.itemData.masterData.IsStack())
			{
				// バッグに同じアイテムがあれば選択できる
				for (int i = 0; i < itemBag.itemNum; i++)
				{
					UniqueItemData data = itemBag.items[i];
					if (data.itemId == _button.itemData.uniqueData.itemId &&
						data.buildup == _button.itemData.uniqueData.buildup)
					{
						return true;
					}
				}
			}

			return false;
		}

		//-------------------------------
		// 選択不可判定：しまうメニュー
		//-------------------------------
		private bool IsSendEnableUnselectedButton(LegacyUIItemButton _button)
		{
			// 既に選択されているボタンは無効にしない
			if (_button.itemData.selected)
			{
				return true;
			}

			// 倉庫に余裕があったら選択できる
			if (GetSelectItemNum() < maxSelectItemNum &&
				itemWarehouse.GetAllItemCount() + GetSelectItemNum() < itemWarehouse.GetCapacity())
			{
				return true;
			}

			// 倉庫に余裕が無いが、消費容量0のアイテムなら選択できる
			if (_button.itemData.masterData.bagSlotConsumption <= 0)
			{
				return true;
			}

			return false;
		}

		//------------------------------------------------------------
		// 画面サイズ変更から呼ばれる
		//------------------------------------------------------------
		public void CalledChangedScreenSize()
		{
			SetPosition();
		}

		/// <summary>
		/// ぶんどる、いるの、サイドメニュー・アイテムリストの許諾を行います。
		/// これをしないと、トレードウィンドウ中もアイテムリストが操作されてしまいます。
		/// </summary>
		public void TotalizedEnableStatedChanged( bool enable )
		{
			itemList.SetEnableControl( enable );
			sideMenu.SetEnable( enable );
		}



		//------------------------------------------------------------
		// 外部宣言クラス
		//------------------------------------------------------------
		public class SelectItemData
		{
			public long uniqueId;
			public int itemId;
			public int overLimit;
			public int buildup;
			public int selectedStack;
			public ItemData itemData;

			//------------------------------------------------------------
			// 生成
			//------------------------------------------------------------
			public SelectItemData()
			{
				uniqueId = 0L;
				itemId = 0;
				overLimit = 0;
				buildup = 0;
				selectedStack = 0;
				itemData = null;
			}

			//------------------------------------------------------------
			// 生成
			//------------------------------------------------------------
			public SelectItemData(UIItemListData _uiItemData)
			{
				uniqueId = _uiItemData.uniqueData.uniqueId;
				itemId = _uiItemData.uniqueData.itemId;
				overLimit = _uiItemData.uniqueData.overLimit;
				buildup = _uiItemData.uniqueData.buildup;
				selectedStack = _uiItemData.selectedStack;
			}

			//------------------------------------------------------------
			// アイテムデータ取得
			//------------------------------------------------------------
			public ItemData GetItemData( MasterDatas masterDatas )
			{
				// 未取得なら、ここで都度取得する簡易キャッシュ機構
				if( itemData == null )
				{
					itemData = masterDatas.masterItemData.GetById( itemId );
				}
				return itemData;
			}
		}
    }
}
