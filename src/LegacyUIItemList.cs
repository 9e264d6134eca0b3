/*
 * Runs an item-list window that slides in from the left, holding a vertically scrolling list of
 * reused LegacyUIItemButton rows, three bottom buttons and, optionally, a page control.
 * UpdateItemList rebuilds the list from a warehouse page or a bag, turning each kept item into a
 * UIItemListData. The scroll area then calls UpdateItem to bind data to whichever row shows it,
 * and the update callback finishes each row. Update must run each frame to poll the bottom
 * buttons, OnPointerUp reports row releases through pointerUpCallBack, and Destroy releases the
 * scroll area and the animated window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// アイテム一覧ウィンドウ(倉庫の引き出し・搬入など)。行は LegacyUIItemButton、下部に特殊・フィルタ・ソートのボタン、
	/// LayoutFlag.PageControl ならページ送り付き。行の表示は作り直しのたびに SetOnItemListUpdateCallBack の関数で仕上げる
	/// </summary>
	public class LegacyUIItemList : IUIAnimationLoop, LegacyUITableViewListener
	{
		[System.Flags]
		public enum LayoutFlag
		{
			None = 0,
			PageControl = 1,
		}

		public enum ListType
		{
			Warehouse,
		}

		/// <summary>
		/// Indices of the window buttons made by CreateButtons, from left to right; ButtonIndexMax
		/// is how many are made.
		/// </summary>
		private const int ButtonIndexSpecial = 0;
		private const int ButtonIndexFilter = 1;
		private const int ButtonIndexSort = 2;
		private const int ButtonIndexMax = 3;

		public delegate void OnPointerUpCallBack(UIItemListData data, LegacyUIItemButton.PushedButtonType pushedButtonType);
		public delegate void OnPointerUpButtonCallBack();
		public delegate void OnItemListUpdateCallBack(LegacyUIItemButton button, UIItemListData data);
		public delegate bool IsExcludeItem(UniqueItemData uniqueItemData, ItemData itemData, SortFilterTypeData[] filterList);
		public delegate bool IsEnableUnselectedButton(LegacyUIItemButton button);

		public OnPointerUpCallBack pointerUpCallBack;
		public OnPointerUpButtonCallBack pointerUpSortButtonCallBack;
		public OnPointerUpButtonCallBack pointerUpFilterButtonCallBack;
		public OnPointerUpButtonCallBack pointerUpSpecialButtonCallBack;
		public LegacyUIPresentBoxPageControl pageControl;

		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private LegacyUIListBase<UIItemListData, LegacyUIItemButton> _scrollArea;
		private CustomText _warehouseCountText;
		private OnItemListUpdateCallBack _onItemListUpdate;
		private ItemSortType _sortType;
		private ItemSort _itemSort;
		/// <summary>
		/// Starts as an empty array, so an exclude check run before SetFilterList receives an
		/// array, not null.
		/// </summary>
		private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];

		public LegacyUIItemList(UICanvas uiCanvas, FieldMessageResource message, LayoutFlag layoutFlag, MasterDatas masterDatas, SaveData saveData, Inventory inventory, LegacyUICreator uiCreator)
		{
			_message = message;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "ItemList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);
			RectTransform rectTransform = _animObject.GetTransform();
			_window = new LegacyUIMenuWindow(rectTransform, uiCreator);
			_scrollArea = new LegacyUIListBase<UIItemListData, LegacyUIItemButton>(rectTransform, "");
			// Rows are 512x136 in a 512x448 view, so about 3.3 rows show at once; with reuse on,
			// the five rows made below are rebound by UpdateItem as the list scrolls.
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 512, 136, 512, 448, this, uiCreator);
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			CreateMenuItems(_scrollArea, 5, _message, uiCreator);
			CreateButtons();
			if ((layoutFlag & LayoutFlag.PageControl) != 0)
			{
				pageControl = new LegacyUIPresentBoxPageControl(_window.GetRectTransform(), uiCreator);
			}
			_animObject.SetSize(552f, 636f);
			_window.SetSize(552f, 636f);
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
			pageControl = null;
		}

		public void Update()
		{
			_scrollArea.Update();
			// The else-if chain handles at most one button per frame, Special before Filter before
			// Sort; the sound plays even when no callback is set.
			if (_window.GetButton(ButtonIndexSpecial).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (pointerUpSpecialButtonCallBack != null) pointerUpSpecialButtonCallBack();
			}
			else if (_window.GetButton(ButtonIndexFilter).GetPushedFlag())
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

		/// <summary>倉庫の今のページの中身で作り直す(並びとフィルタはサーバーが済ませている)。isExclude が true の物は出さない</summary>
		public void UpdateItemList(ListType listType, ItemWarehouse warehouse, IsExcludeItem isExclude)
		{
			UniqueItemData[] items = warehouse.GetItemData();
			// The count is clamped to the array length, e.g. a count of 30 with a 20-entry array
			// lists 20 entries.
			UpdateItemList(items, warehouse.GetItemCount() < items.Length ? warehouse.GetItemCount() : items.Length, isExclude);
		}

		/// <summary>バッグの中身を今のソートで並べて作り直す</summary>
		public void UpdateItemList(ListType listType, ItemBag bag, IsExcludeItem isExclude)
		{
			// The sorter is made once and reused. Its cache is built for the current sort type
			// before ExecuteItemSort is given bag.items, and the list then follows the order
			// bag.items holds afterwards.
			if (_itemSort == null) _itemSort = new ItemSort();
			_itemSort.SetItemSortType(_sortType);
			_itemSort.CacheBySortType(_sortType, bag.items, bag.itemNum, _masterDatas, bag);
			_itemSort.ExecuteItemSort(bag.items, bag.itemNum);
			UpdateItemList(bag.items, bag.itemNum, isExclude);
		}

		private void UpdateItemList(UniqueItemData[] items, int itemNum, IsExcludeItem isExclude)
		{
			// The data is cleared first, so each call replaces the whole list.
			_scrollArea.ClearData();
			for (int i = 0; i < itemNum; i++)
			{
				UniqueItemData unique = items[i];
				ItemData itemData = unique != null ? unique.GetItemData(_masterDatas) : null;
				// Null entries and items missing from the master data are skipped before the
				// exclude check, so isExclude never sees a null itemData.
				if (itemData == null) continue;
				if (isExclude != null && isExclude(unique, itemData, _filterList)) continue;
				// allIndex is the number of rows kept so far, so indices stay contiguous after
				// skips: for [A, null, B], A gets 0 and B gets 1.
				UIItemListData data = new UIItemListData(_scrollArea.GetDataCount(), unique, itemData);
				data.itemIconType = LegacyUIUtil.GetItemIcon(itemData, _masterDatas);
				// Only weapons and armour are lockable; the row's SetItemLocked reads this flag.
				data.canLockItem = itemData.IsWeapon() || itemData.IsArmor();
				data.usable = true;
				_scrollArea.AddData(data);
			}
			_scrollArea.InitList();
		}

		/// <summary>選んである物(uniqueId が同じ行)を選択中の印と数にする</summary>
		public void SetSelectItemData(List<WarehouseItemList.SelectItemData> selectItemList)
		{
			// Every row's selection is reset before matching, so rows dropped from selectItemList
			// lose their mark; the first entry with a matching uniqueId supplies selectedStack.
			for (int i = 0; i < _scrollArea.GetDataCount(); i++)
			{
				UIItemListData data = _scrollArea.GetData(i);
				data.selected = false;
				data.selectedStack = 0;
				foreach (WarehouseItemList.SelectItemData select in selectItemList)
				{
					if (select.uniqueId == data.uniqueData.uniqueId)
					{
						data.selected = true;
						data.selectedStack = select.selectedStack;
						break;
					}
				}
			}
			// Only visible, bound rows are refreshed through the update callback; other data rows
			// pick up their new state when UpdateItem binds them.
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = _scrollArea.GetItem(i);
				if (item.IsActive() && item.itemData != null && _onItemListUpdate != null) _onItemListUpdate(item, item.itemData);
			}
		}

		/// <summary>見えている行すべてに、選べるかどうかを isEnable で決め直す</summary>
		public void SetEnableUnselectedButton(IsEnableUnselectedButton isEnable)
		{
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = _scrollArea.GetItem(i);
				// The result is not stored in the data, so rows bound later by UpdateItem are not
				// re-evaluated here.
				if (item.IsActive() && item.itemData != null) SetEnableUnselectedButton(isEnable, item);
			}
		}

		/// <summary>選べない行は灰色にして選択ボタンを隠す</summary>
		public void SetEnableUnselectedButton(IsEnableUnselectedButton isEnable, LegacyUIItemButton button)
		{
			bool enable = isEnable(button);
			button.SetEnabled(enable);
			// Enabled rows go back to white. Disabled rows take the grey-out colour and lose their
			// select button, so a release on them reports Base at most.
			button.SetColor(enable ? Color.white : UIGlobal.GRAYOUT_COLOR);
		}

		public LegacyUIItemButton GetItemButton(long uniqueId)
		{
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = _scrollArea.GetItem(i);
				// Only rows currently showing data are searched, so an item scrolled out of view
				// returns null.
				if (item.IsActive() && item.itemData != null && item.itemData.uniqueData.uniqueId == uniqueId) return item;
			}
			return null;
		}

		public int GetDataCount() { return _scrollArea.GetDataCount(); }
		public UIItemListData GetData(int index) { return _scrollArea.GetData(index); }
		public void SetPrevScrollPosition() { _scrollArea.SetPrevScrollPosition(); }
		public void SetOnItemListUpdateCallBack(OnItemListUpdateCallBack callBack) { _onItemListUpdate = callBack; }
		public void SetTitle(string title) { _window.SetTitle(title); }
		public void SetCount(int count, int maxCount) { _window.SetCount(TextUtil.CommonFraction(count, maxCount)); }
		public void SetSortType(ItemSortType sortType) { _sortType = sortType; }
		public ItemSortType GetSortType() { return _sortType; }
		public void SetFilterList(SortFilterTypeData[] filterList) { _filterList = filterList; }
		public SortFilterTypeData[] GetFilterList() { return _filterList; }
		public void SetSpecialButtonName(string name) { _window.GetButton(ButtonIndexSpecial).SetText(name); }
		public void SetSpecialActionButtonActive(bool b) { _window.GetButton(ButtonIndexSpecial).SetActive(b); }
		public void SetFilterButtonActive(bool b) { _window.GetButton(ButtonIndexFilter).SetActive(b); }
		public void SetSortButtonActive(bool b) { _window.GetButton(ButtonIndexSort).SetActive(b); }
		public void SetPosition(float x, float y) { _animObject.SetPosition(x, y); }
		public Vector2 GetSize() { return _animObject.GetSize(); }

		/// <summary>搬入のとき、しまう先の倉庫の数をタイトル下に出す(初回に文字を作る)</summary>
		public void SetWarehouseItemCount(int count, int maxCount, LegacyUICreator uiCreator)
		{
			// The text is created on the first call only; later calls just change what it says.
			if (_warehouseCountText == null)
			{
				_warehouseCountText = uiCreator.CreateText();
				_warehouseCountText.rectTransform.SetAnchor(RectTransformAnchor.RightTop);
				_warehouseCountText.alignment = TextAnchor.MiddleRight;
				_warehouseCountText.transform.SetParent(_window.GetRectTransform(), false);
				_warehouseCountText.color = UIPreset.GetNormalTextColor();
				_warehouseCountText.SetFontSize(22);
				_warehouseCountText.rectTransform.sizeDelta = new Vector2(200f, 22f);
				_warehouseCountText.rectTransform.anchoredPosition = new Vector2(-120f, -80f);
			}
			_warehouseCountText.text = TextUtil.CommonFraction(count, maxCount);
		}

		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
			_window.SetEnableControl(b);
			if (pageControl != null) pageControl.SetEnableControl(b);
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
			// Controls are enabled as the window opens and disabled as it closes.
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

		public void UpdateItem(int startIndex, int allIndex)
		{
			// startIndex picks one of the reused rows and allIndex picks the data entry it now
			// shows; tag records that data index on the row.
			LegacyUIItemButton item = _scrollArea.GetItem(startIndex);
			UIItemListData data = _scrollArea.GetData(allIndex);
			item.tag = data.allIndex;
			item.itemData = data;
			item.SetItemName(data.masterData.name);
			item.SetItemExplanation(data.masterData.explanation);
			item.SetAwaken(data.masterData.awakenType);
			item.SetRareRank(data.masterData.rareRank);
			item.SetElementalIcon(data.masterData.elementalType);
			item.SetAcceAdjust(data.uniqueData.IsAcceAdjusted());
			item.SetIcon();
			item.SetItemLevel(_masterDatas);
			item.SetSlot();
			item.SetItemLocked();
			// Colour is reset to white for a recycled row, and the update callback runs last, so
			// anything it changes overrides the defaults set above.
			item.SetColor(Color.white);
			if (_onItemListUpdate != null) _onItemListUpdate(item, data);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>離された行と場所(選択ボタンなら Use、行なら Base)を伝える</summary>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			// Rows are hit-tested by the release position rather than by viewIndex; the first
			// visible, bound row that reports Base or Use gets the callback, and the loop stops.
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = _scrollArea.GetItem(i);
				if (!item.IsActive() || item.itemData == null) continue;
				LegacyUIItemButton.PushedButtonType pushed = item.GetPushedButtonType(e);
				if (pushed == LegacyUIItemButton.PushedButtonType.None) continue;
				if (pointerUpCallBack != null) pointerUpCallBack(item.itemData, pushed);
				break;
			}
		}

		/// <summary>行のボタンを num 個作る(1個目を作り、残りはその複製)。取引の一覧も使う</summary>
		internal static void CreateMenuItems(LegacyUIListBase<UIItemListData, LegacyUIItemButton> scrollArea, int num, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			scrollArea.CreateMenuItems(num);
			RectTransform content = scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++)
			{
				LegacyUIItemButton button;
				// Only the first row is built with CreateObjects; the others clone its GameObject
				// and rebind by child index, so every row shares the first row's child layout.
				if (i < 1)
				{
					button = new LegacyUIItemButton(content, message);
					button.CreateObjects(uiCreator);
				}
				else
				{
					// GetItem(0) is the row added on the first pass, so each clone is copied from
					// a freshly built row that holds no data yet.
					GameObject go = Object.Instantiate<GameObject>(scrollArea.GetItem(0).gameObject);
					button = new LegacyUIItemButton(message);
					button.Duplicate(content, go);
				}
				scrollArea.AddScrollItem(button);
			}
		}

		private void CreateButtons()
		{
			_window.CreateButtons(ButtonIndexMax);
			// The special button starts with no label; SetSpecialButtonName supplies it.
			_window.SetButton(ButtonIndexSpecial, LegacyUIMenuWindow.ButtonType.Normal, string.Empty);
			_window.SetButtonSize(ButtonIndexSpecial, 152f);
			// Buttons 152 wide at x -160, 0 and 160 leave an 8-unit gap between neighbours.
			_window.SetButtonPosition(ButtonIndexSpecial, -160f);
			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 152f);
			_window.SetButtonPosition(ButtonIndexFilter, 0f);
			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
			_window.SetButtonSize(ButtonIndexSort, 152f);
			_window.SetButtonPosition(ButtonIndexSort, 160f);
		}
	}
}
