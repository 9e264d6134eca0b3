/*
 * Shows a scrolling list for choosing what to hand over in a trade, with filter and sort buttons
 * whose presses go to callbacks. UpdateItemList rebuilds the rows from the inventory: it sorts the
 * bag in place by the current sort type, applies the stored filter through
 * LegacyUISortFilterItem.IsSkipFilter, and carries selection marks over by unique id. The caller
 * sets or clears a row's chosen amount through UpdateitemStack and RemoveItemStack. Row buttons
 * are reused while scrolling, and UpdateItem fills one visible button from one data row.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// 取引で相手に渡すものを選ぶ一覧。先頭が所持金の行、続いて取引できるバッグのアイテム
	/// (装備中・スロットにはめたもの・ロック中は出さない)
	/// </summary>
	public class LegacyUITradeItemList : IUIAnimationLoop, LegacyUITableViewListener
	{
		/// <summary>
		/// These are indices into the window's buttons; ButtonIndexMax is how many are created.
		/// </summary>
		private const int ButtonIndexFilter = 0;
		private const int ButtonIndexSort = 1;
		private const int ButtonIndexMax = 2;

		public delegate void OnPointerUpCallBack(LegacyUIItemButton.ButtonType buttonType, UIItemListData data);
		public delegate void OnPointerUpSortButtonCallBack();

		/// <summary>
		/// Receives Select for an unselected row and Remove for a selected one, together with that
		/// row's data.
		/// </summary>
		public OnPointerUpCallBack pointerUpCallBack;
		public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;
		public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;

		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private Inventory _inventory;
		private LegacyUICreator _uiCreator;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private LegacyUIListBase<UIItemListData, LegacyUIItemButton> _scrollArea;
		/// <summary>
		/// Stays at the enum's zero value until SetSortType is called.
		/// </summary>
		private ItemSortType _sortType;
		private ItemSort _itemSort;
		/// <summary>
		/// Starts empty, which IsSkipFilter treats as no filter, so every tradable item shows until
		/// SetFilterList is called.
		/// </summary>
		private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];
		private bool _enableControl = true;

		public LegacyUITradeItemList(UICanvas uiCanvas, FieldMessageResource message, MasterDatas masterDatas, Inventory inventory, LegacyUICreator uiCreator)
		{
			_message = message;
			_masterDatas = masterDatas;
			_inventory = inventory;
			_uiCreator = uiCreator;
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "TradeItemList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);
			RectTransform rectTransform = _animObject.GetTransform();
			_window = new LegacyUIMenuWindow(rectTransform, uiCreator);
			_scrollArea = new LegacyUIListBase<UIItemListData, LegacyUIItemButton>(rectTransform, "");
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 512, 136, 512, 512, this, uiCreator);
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			LegacyUIItemList.CreateMenuItems(_scrollArea, 5, _message, uiCreator);
			CreateButtons();
			SetSize(552f, 636f);
		}

		public void Destroy()
		{
			if (_scrollArea != null)
			{
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void Update()
		{
			_scrollArea.Update();
			// Only one button press is handled per frame, and the filter button takes precedence.
			if (_window.GetButton(ButtonIndexFilter).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (pointerUpFilterButtonCallBack != null) pointerUpFilterButtonCallBack();
			}
			else if (_window.GetButton(ButtonIndexSort).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (pointerUpSortButtonCallBack != null) pointerUpSortButtonCallBack();
			}
		}

		/// <summary>所持金の行とバッグの取引できるアイテムで作り直す。選択中の印は引き継ぐ</summary>
		public void UpdateItemList(SaveData saveData)
		{
			// The money row is keyed as -1, so it shares this map with item unique ids.
			System.Collections.Generic.Dictionary<long, int> selected = new System.Collections.Generic.Dictionary<long, int>();
			for (int i = 0; i < _scrollArea.GetDataCount(); i++)
			{
				UIItemListData old = _scrollArea.GetData(i);
				// The chosen amount is kept as well, so it survives a rebuild after a sort or
				// filter change.
				if (old.selected) selected[old.dataType == UIItemListData.DataType.Money ? -1L : old.uniqueData.uniqueId] = old.selectedStack;
			}
			_scrollArea.ClearData();

			UIItemListData money = new UIItemListData(UIItemListData.DataType.Money);
			money.itemStack = _inventory.gold.money;
			// With zero gold the money row is not usable, and UpdateItem then grays it out and
			// disables it.
			money.usable = money.itemStack > 0;
			AddData(money, -1L, selected);

			ItemBag bag = _inventory.bag;
			// Sort reorders bag.items itself, so the indices below follow the sorted order.
			Sort(_sortType, bag);
			int num = 0;
			for (int i = 0; i < bag.itemNum; i++)
			{
				UniqueItemData unique = bag.GetItemDataByIndex(i);
				ItemData itemData = unique.GetItemData(_masterDatas);
				if (itemData == null) continue;
				// Every bag item with master data adds to the count, even if it is hidden below,
				// so the count shows bag usage rather than listed rows.
				num += itemData.bagSlotConsumption;
				// Leaves out items that are untradable, equipped by a character, or attached to an
				// equip slot.
				if (!itemData.IsTrade() || saveData.GetEquipCharacterId(unique.uniqueId) != 0 || unique.IsAttachEquipSlot()) continue;
				if (LegacyUISortFilterItem.IsSkipFilter(itemData, _filterList)) continue;
				UIItemListData data = new UIItemListData(i, unique, itemData);
				if (itemData.IsEquipSlotCore())
				{
					// スロットにはめている分は渡せない
					data.itemStack -= bag.GetAttachEquipSlotCount(unique.uniqueId);
					if (data.itemStack < 1) continue;
				}
				data.itemIconType = LegacyUIUtil.GetItemIcon(itemData, _masterDatas);
				data.canLockItem = itemData.IsWeapon() || itemData.IsArmor();
				data.usable = true;
				AddData(data, unique.uniqueId, selected);
			}
			// allIndex is set only after all rows are added, equal to each row's position;
			// UpdateItem copies it into the button tag.
			for (int i = 0; i < _scrollArea.GetDataCount(); i++) _scrollArea.GetData(i).allIndex = i;
			_scrollArea.InitList();
			// Shows the slots used, num, against bag.maxNum.
			_window.SetCount(TextUtil.CommonFraction(num, bag.maxNum));
		}

		private void AddData(UIItemListData data, long key, System.Collections.Generic.Dictionary<long, int> selected)
		{
			int stack;
			// A row whose key was selected before the rebuild gets its mark and amount back; a row
			// that no longer appears loses them.
			if (selected.TryGetValue(key, out stack))
			{
				data.selected = true;
				data.selectedStack = stack;
			}
			_scrollArea.AddData(data);
		}

		/// <summary>選択をすべて外す</summary>
		public void ClearIndex()
		{
			for (int i = 0; i < _scrollArea.GetDataCount(); i++)
			{
				_scrollArea.GetData(i).selected = false;
				_scrollArea.GetData(i).selectedStack = 0;
			}
			RefreshRows();
		}

		/// <summary>渡す数を決めた行を選択中にする</summary>
		public void UpdateitemStack(int stack, UIItemListData itemData)
		{
			itemData.selected = true;
			itemData.selectedStack = stack;
			RefreshRows();
		}

		/// <summary>渡すのをやめた行の選択を外す</summary>
		public void RemoveItemStack(UIItemListData itemData)
		{
			itemData.selected = false;
			itemData.selectedStack = 0;
			RefreshRows();
		}

		private void RefreshRows()
		{
			// Only the reused visible buttons are refreshed; off-screen rows get their look when
			// UpdateItem next fills a button with them.
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = _scrollArea.GetItem(i);
				// Inactive buttons and buttons not yet filled are skipped.
				if (item.IsActive() && item.itemData != null) UpdateButtonSelected(item, item.itemData);
			}
		}

		public void SetFilterList(SortFilterTypeData[] filterList)
		{
			_filterList = filterList;
		}

		public SortFilterTypeData[] GetFilterList()
		{
			return _filterList;
		}

		public void SetSortType(ItemSortType sortType)
		{
			_sortType = sortType;
		}

		public ItemSortType GetSortType()
		{
			return _sortType;
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
			_window.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		public void SetEnableControl(bool b)
		{
			_enableControl = b;
			_scrollArea.SetEnableControl(b);
			_window.SetEnableControl(b);
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
			// Control is turned on when opening and off when closing, so presses are ignored while
			// the list closes.
			SetEnableControl(true);
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}

		/// <summary>
		/// startIndex picks the reused button and allIndex picks the data row.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUIItemButton item = _scrollArea.GetItem(startIndex);
			UIItemListData data = _scrollArea.GetData(allIndex);
			item.tag = data.allIndex;
			item.itemData = data;
			if (data.dataType == UIItemListData.DataType.Money)
			{
				// The money row takes its name from a field message, shows the amount with commas
				// as its explanation, and has no rarity or awakening.
				item.SetItemName(_message.fieldMessage.GetMessage(1537));
				item.SetItemExplanation(TextUtil.GetNumberTextWithComma(data.itemStack));
				item.SetRareRank(0);
				item.SetAwaken(ItemAwakenType.None);
			}
			else
			{
				item.SetItemName(data.masterData.name);
				item.SetItemExplanation(data.masterData.explanation);
				item.SetAwaken(data.masterData.awakenType);
				item.SetRareRank(data.masterData.rareRank);
				item.SetElementalIcon(data.masterData.elementalType);
				item.SetAcceAdjust(data.uniqueData.IsAcceAdjusted());
			}
			item.SetIcon();
			item.SetItemLevel(_masterDatas);
			item.SetSlot();
			item.SetItemLocked();
			UpdateButtonSelected(item, data);
			// A locked lockable item, a weapon or armor, is grayed out and disabled even though it
			// is usable.
			bool usable = data.usable && !(data.canLockItem && data.uniqueData.locked);
			item.SetColor(usable ? Color.white : UIGlobal.GRAYOUT_COLOR);
			item.SetEnabled(usable);
		}

		private void UpdateButtonSelected(LegacyUIItemButton button, UIItemListData data)
		{
			button.SetSelected(data.selected);
			// Only stackable item rows show a count; for example, with 10 held and 4 selected,
			// message 1401 is filled with 10 and 6.
			bool stackable = data.dataType == UIItemListData.DataType.Item && data.masterData.IsStack();
			button.SetItemStack(!stackable ? string.Empty
				: data.selected ? TextUtil.Replace(_message.presentMenuMessage.GetMessage(1401), data.itemStack.ToString(), (data.itemStack - data.selectedStack).ToString())
				: TextUtil.Replace(_message.fieldMessage.GetMessage(1003), data.itemStack.ToString()));
			button.SetButtonType(data.selected ? LegacyUIItemButton.ButtonType.Remove : LegacyUIItemButton.ButtonType.Select);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>選択ボタン: 未選択なら Select、選択中なら Remove を伝える</summary>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = _scrollArea.GetItem(i);
				if (!item.IsActive() || !item.GetPushedButtonFlag(e)) continue;
				SoundManager.PlaySE(1004);
				if (pointerUpCallBack != null)
				{
					// The type sent comes from the row's selected flag, matching what
					// UpdateButtonSelected displays.
					pointerUpCallBack(item.itemData.selected ? LegacyUIItemButton.ButtonType.Remove : LegacyUIItemButton.ButtonType.Select, item.itemData);
				}
				// Only the first pressed button is handled.
				break;
			}
		}

		private void CreateButtons()
		{
			_window.CreateButtons(ButtonIndexMax);
			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 152f);
			_window.SetButtonPosition(ButtonIndexFilter, 0f);
			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
			_window.SetButtonSize(ButtonIndexSort, 152f);
			_window.SetButtonPosition(ButtonIndexSort, 160f);
		}

		private void Sort(ItemSortType sortType, ItemBag bag)
		{
			// The sorter is created on first use and reused after that.
			if (_itemSort == null) _itemSort = new ItemSort();
			_itemSort.SetItemSortType(sortType);
			// Sort keys are cached before sorting, so this order of calls must be kept.
			_itemSort.CacheBySortType(sortType, bag.items, bag.itemNum, _masterDatas, bag);
			_itemSort.ExecuteItemSort(bag.items, bag.itemNum);
		}
	}
}
