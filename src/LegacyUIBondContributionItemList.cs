/*
 * Lists bag items that can be contributed for bond points, in a window that slides in from the
 * left and has Filter, Sort and Contribute buttons. The constructor parents the window and scroll
 * area under the animation object, creates five reusable item buttons and three window buttons,
 * then sizes everything to 552 by 636. UpdateItemList sorts the bag, keeps eligible items and
 * refills the scroll area; the scroll area then calls UpdateItem to bind each visible row. Update
 * polls the window buttons each frame and calls the matching public callback. Taps on rows arrive
 * through OnPointerUp and are forwarded to pointerUpCallBack. SetSelectedByUniqueItem and
 * UpdateItemEnabledByBondPoint change the stored row data, then repaint only the buttons currently
 * active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIBondContributionItemList : IUIAnimationLoop, LegacyUITableViewListener
	{
		private const int Width = 552;
		private const int Height = 636;
		private const int ScrollAreaWidth = 512;
		private const int ScrollAreaHeight = 512;
		/// <summary>
		/// Indices of the three window buttons. ButtonIndexMax is the number of buttons created.
		/// </summary>
		private const int ButtonIndexFilter = 0;
		private const int ButtonIndexSort = 1;
		private const int ButtonIndexContribution = 2;
		private const int ButtonIndexMax = 3;
		public delegate void OnPointerUpCallBack(UIItemListData data);

		public delegate void OnPointerUpSortButtonCallBack();

		public delegate void OnPointerUpContributionCallBack();

		// <summary>
		// userData UIItemListData
		// </summary>
		public LegacyUIBondContributionItemList.OnPointerUpCallBack pointerUpCallBack;

		/// <summary>
		/// The Filter button uses the sort-button delegate type; both take no arguments.
		/// </summary>
		public LegacyUIBondContributionItemList.OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;

		public LegacyUIBondContributionItemList.OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;

		public LegacyUIBondContributionItemList.OnPointerUpContributionCallBack pointerUpContributionCallBack;

		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private LegacyUICreator _uiCreator;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private LegacyUIListBase<UIItemListData, LegacyUIItemButton> _scrollArea;
		private ItemSortType _sortType;
		private ItemSort _itemSort;
		/// <summary>
		/// Starts as an empty array rather than null, so IsSkipFilter always receives a list even
		/// before SetFilterList is called.
		/// </summary>
		private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];
		/// <summary>
		/// Holds the last value passed to SetEnableControl, so TotalizedEnableStatedChanged can
		/// restore it when control is turned back on.
		/// </summary>
		private bool _enableControl = true;

		public LegacyUIBondContributionItemList(RectTransform parent, FieldMessageResource message, MasterDatas masterDatas, LegacyUICreator uiCreator)
		{
			this._message = message;
			this._masterDatas = masterDatas;
			this._uiCreator = uiCreator;
			this._animObject = new LegacyUIAnimationObjectNew(parent, "");
			this._animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			this._animObject.SetAnchor(RectTransformAnchor.Center);
			this._animObject.SetActive(false);
			this._animObject.SetLoopObject(this);
			// The window and scroll area are children of the animation object's transform, so they
			// slide in and out with it.
			RectTransform rectTransform = this._animObject.GetTransform();
			this._window = new LegacyUIMenuWindow(rectTransform, uiCreator);
			this._scrollArea = new LegacyUIListBase<UIItemListData, LegacyUIItemButton>(rectTransform, "");
			// The 512 by 136 is the size of each item row; the 512 by 512 is the scroll area.
			this._scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 512, 136, 512, 512, this, uiCreator);
			this._scrollArea.updateItemCallBack = new LegacyUIListBase<UIItemListData, LegacyUIItemButton>.UpdateItemCallback(this.UpdateItem);
			this._scrollArea.SetReuse(true);
			this.CreateMenuItems(5, uiCreator);
			this.CreateButtons();
			// Runs after the window exists, because SetSize also resizes the window.
			this.SetSize(552f, 636f);
		}

		public void Destroy()
		{
			if (this._scrollArea != null)
			{
				this._scrollArea.Destroy();
				this._scrollArea = null;
			}
			if (this._animObject != null)
			{
				this._animObject.Destroy();
				this._animObject = null;
			}
		}

		public void Update()
		{
			this._scrollArea.Update();
			// Only one button is handled per frame, with Filter checked first, then Sort, then
			// Contribute. Filter and Sort play the same sound effect; Contribute plays none here.
			if (this._window.GetButton(LegacyUIBondContributionItemList.ButtonIndexFilter).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (this.pointerUpFilterButtonCallBack != null)
				{
					this.pointerUpFilterButtonCallBack();
				}
			}
			else if (this._window.GetButton(LegacyUIBondContributionItemList.ButtonIndexSort).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (this.pointerUpSortButtonCallBack != null)
				{
					this.pointerUpSortButtonCallBack();
				}
			}
			else if (this._window.GetButton(LegacyUIBondContributionItemList.ButtonIndexContribution).GetPushedFlag())
			{
				if (this.pointerUpContributionCallBack != null)
				{
					this.pointerUpContributionCallBack();
				}
			}
		}

		public void UpdateItemList(ItemBag bag, int remainBondPoint, SaveData saveData)
		{
			this._scrollArea.ClearData();
			// Sorts the bag using the current sort type, before items are read by bag index below.
			this.Sort(this.GetSortType(), bag);
			int num = 0;
			for (int i = 0; i < bag.itemNum; i++)
			{
				UniqueItemData itemDataByIndex = bag.GetItemDataByIndex(i);
				ItemData itemData = itemDataByIndex.GetItemData(this._masterDatas);
				if (itemData != null)
				{
					// Counted for every item that has master data, before any check below, so the
					// window count shows the whole bag's usage, not just the listed items.
					num += itemData.bagSlotConsumption;
					// Only the first effect is checked, so every item's itemEffects must have at
					// least one entry.
					ItemEffectInfo itemEffectInfo = itemData.itemEffects[0];
					if (itemEffectInfo.type == CommandEffectType.BondPoint && itemEffectInfo.value1 > 0)
					{
						// A nonzero character id means a character has the item equipped; such
						// items are left out, as are items attached to an equip slot.
						int num2 = saveData.GetEquipCharacterId(itemDataByIndex.uniqueId);
						if (num2 == 0)
						{
							if (!itemDataByIndex.IsAttachEquipSlot())
							{
								if (!this.IsSkipFilter(itemData))
								{
									// The row keeps the bag index i along with the unique and
									// master data.
									UIItemListData data = new UIItemListData(i, itemDataByIndex, itemData);
									// For equip slot cores, a stackable core is listed with its
									// attached count removed. Example: a stack of 3 with 2
									// attached shows 1, and with 3 attached it is skipped. A
									// non-stackable core is skipped if it is attached.
									if (itemData.IsEquipSlotCore())
									{
										if (itemData.IsStack())
										{
											int attachEquipSlotCount = bag.GetAttachEquipSlotCount(itemDataByIndex.uniqueId);
											data.itemStack -= attachEquipSlotCount;
											if (data.itemStack < 1)
											{
												continue;
											}
										}
										else if (bag.IsAttachEquipSlot(itemDataByIndex.uniqueId))
										{
											continue;
										}
									}
									data.itemIconType = LegacyUIUtil.GetItemIcon(itemData, this._masterDatas);
									if (itemData.IsWeapon() || itemData.IsArmor())
									{
										// Only weapons and armour can be locked; UpdateItemEnabled
										// greys these out while they are locked.
										data.canLockItem = true;
									}
									// Example: with 50 points remaining, an item worth 80 is
									// listed but not usable.
									data.usable = (remainBondPoint >= itemEffectInfo.value1);
									this._scrollArea.AddData(data);
								}
							}
						}
					}
				}
			}
			this.CreateList();
			this._window.SetTitle(this._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_LIST_TITLE));
			// The count shows total slot use against the bag's maxNum.
			this._window.SetCount(TextUtil.CommonFraction(num, bag.maxNum));
		}

		public void SetPrevScrollPosition()
		{
			this._scrollArea.SetPrevScrollPosition();
		}

		/// <summary>
		/// Sets both the button's look (Selected or Invalid) and its reserved control state from
		/// the same flag.
		/// </summary>
		public void SetContributionButtonEnabled(bool b)
		{
			if (b)
			{
				this._window.SetButtonType(LegacyUIBondContributionItemList.ButtonIndexContribution, LegacyUIMenuWindow.ButtonType.Selected);
			}
			else
			{
				this._window.SetButtonType(LegacyUIBondContributionItemList.ButtonIndexContribution, LegacyUIMenuWindow.ButtonType.Invalid);
			}
			this._window.GetButton(LegacyUIBondContributionItemList.ButtonIndexContribution).SetEnableControlReserve(b);
		}

		/// <summary>
		/// The first pass updates the stored data for the first row with a matching uniqueId. The
		/// second pass repaints the matching button only if it is currently active; a row out of
		/// view picks up the change when UpdateItem binds it.
		/// </summary>
		public void SetSelectedByUniqueItem(bool b, UniqueItemData item, int stack)
		{
			for (int i = 0; i < this._scrollArea.GetDataCount(); i++)
			{
				UIItemListData data = this._scrollArea.GetData(i);
				if (data.uniqueData.uniqueId == item.uniqueId)
				{
					data.selected = b;
					data.selectedStack = stack;
					break;
				}
			}
			for (int j = 0; j < this._scrollArea.GetItemCount(); j++)
			{
				LegacyUIItemButton item2 = this._scrollArea.GetItem(j);
				if (item2.IsActive())
				{
					if (item2.itemData.uniqueData.uniqueId == item.uniqueId)
					{
						this.UpdateButtonSelected(item2, item2.itemData);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Rechecks every data row, not only the visible ones, against the new point budget.
		/// </summary>
		public void UpdateItemEnabledByBondPoint(int remainBondPoint)
		{
			for (int i = 0; i < this._scrollArea.GetDataCount(); i++)
			{
				UIItemListData data = this._scrollArea.GetData(i);
				ItemEffectInfo itemEffectInfo = data.masterData.itemEffects[0];
				// A selected item stays usable even when remaining points no longer cover its
				// cost, so its Remove button is not greyed out.
				if (remainBondPoint >= itemEffectInfo.value1 || data.selected)
				{
					data.usable = true;
				}
				else
				{
					data.usable = false;
				}
			}
			for (int j = 0; j < this._scrollArea.GetItemCount(); j++)
			{
				LegacyUIItemButton item = this._scrollArea.GetItem(j);
				if (item.IsActive())
				{
					this.UpdateItemEnabled(item, item.itemData);
				}
			}
		}

		/// <summary>
		/// The filter and sort type are only stored; they take effect on the next UpdateItemList
		/// call.
		/// </summary>
		public void SetFilterList(SortFilterTypeData[] filterList)
		{
			this._filterList = filterList;
		}

		public SortFilterTypeData[] GetFilterList()
		{
			return this._filterList;
		}

		public void SetSortType(ItemSortType sortType)
		{
			this._sortType = sortType;
		}

		public ItemSortType GetSortType()
		{
			return this._sortType;
		}

		public void SetActive(bool b)
		{
			this._animObject.SetActive(b);
		}

		public void SetPosition(float x, float y)
		{
			this._animObject.SetPosition(x, y);
		}

		public void SetSize(float width, float height)
		{
			this._animObject.SetSize(width, height);
			this._window.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return this._animObject.GetSize();
		}

		public void SetEnableControl(bool b)
		{
			this._enableControl = b;
			this._scrollArea.SetEnableControl(b);
			this._window.SetEnableControl(b);
		}

		/// <summary>
		/// A false value always disables both the list and the window. A true value only re-enables
		/// them if this object's own SetEnableControl setting also allows it.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (enable)
			{
				enable = this._enableControl;
			}
			this._scrollArea.SetEnableControl(enable);
			this._window.SetEnableControl(enable);
		}

		/// <summary>
		/// Opening turns control on and closing turns it off, overwriting any earlier
		/// SetEnableControl value.
		/// </summary>
		public void StartOpenAnimation()
		{
			this._animObject.StartOpenAnimation();
			this.SetEnableControl(true);
		}

		public void StartCloseAnimation()
		{
			this._animObject.StartCloseAnimation();
			this.SetEnableControl(false);
		}

		public void UpdateLoopAnimation(float t)
		{
			this._scrollArea.UpdateLoopAnimation(t);
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUIItemButton item = this._scrollArea.GetItem(startIndex);
			UIItemListData data = this._scrollArea.GetData(allIndex);
			string text = data.masterData.explanation;
			// For equip slot cores, the explanation and the core's passive name are merged into a
			// field message template instead of showing the plain explanation.
			if (data.masterData.IsEquipSlotCore())
			{
				text = TextUtil.Replace(this._message.fieldMessage.GetMessage(1072), text, TextUtil.GetCorePassiveName(data.uniqueData, this._message, this._masterDatas));
			}
			// The tag and itemData identify the row later: OnPointerUp reads itemData to pass to
			// the callback, and the selection methods match on its uniqueId.
			item.tag = data.allIndex;
			item.itemData = data;
			item.SetItemName(data.masterData.name);
			item.SetItemExplanation(text);
			item.SetAwaken(data.masterData.awakenType);
			item.SetRareRank(data.masterData.rareRank);
			item.SetIcon();
			item.SetElementalIcon(data.masterData.elementalType);
			item.SetAcceAdjust(data.uniqueData.IsAcceAdjusted());
			item.SetItemLevel(this._masterDatas);
			item.SetSlot();
			item.SetItemLocked();
			this.UpdateButtonSelected(item, data);
			this.UpdateItemEnabled(item, data);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>
		/// Scans the active buttons and forwards the first one whose push flag is set for this
		/// event, then stops, so at most one callback fires per release.
		/// </summary>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			for (int i = 0; i < this._scrollArea.GetItemCount(); i++)
			{
				LegacyUIItemButton item = this._scrollArea.GetItem(i);
				if (item.IsActive())
				{
					if (item.GetPushedButtonFlag(e))
					{
						if (this.pointerUpCallBack != null)
						{
							this.pointerUpCallBack(item.itemData);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Only the first view is built from scratch; each later one clones its GameObject and
		/// rebinds the child references with Duplicate. The first view must be added before the
		/// loop reaches i = 1, because the clone reads GetItem(0).
		/// </summary>
		private void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			this._scrollArea.CreateMenuItems(num);
			RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++)
			{
				LegacyUIItemButton legacyUIItemButton;
				if (i < 1)
				{
					legacyUIItemButton = new LegacyUIItemButton(contentRectTransform, this._message);
					legacyUIItemButton.CreateObjects(uiCreator);
				}
				else
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._scrollArea.GetItem(0).gameObject);
					legacyUIItemButton = new LegacyUIItemButton(this._message);
					legacyUIItemButton.Duplicate(contentRectTransform, gameObject);
				}
				this._scrollArea.AddScrollItem(legacyUIItemButton);
			}
		}

		private void CreateButtons()
		{
			this._window.CreateButtons(LegacyUIBondContributionItemList.ButtonIndexMax);
			// Each button is 152 wide with centres 160 apart (-160, 0 and 160), leaving 8 units
			// between neighbours.
			this._window.SetButton(LegacyUIBondContributionItemList.ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, this._message.fieldMessage.GetMessage(604));
			this._window.SetButtonSize(LegacyUIBondContributionItemList.ButtonIndexFilter, 152f);
			this._window.SetButtonPosition(LegacyUIBondContributionItemList.ButtonIndexFilter, 0f);
			this._window.SetButton(LegacyUIBondContributionItemList.ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, this._message.fieldMessage.GetMessage(602));
			this._window.SetButtonSize(LegacyUIBondContributionItemList.ButtonIndexSort, 152f);
			this._window.SetButtonPosition(LegacyUIBondContributionItemList.ButtonIndexSort, 160f);
			this._window.SetButton(LegacyUIBondContributionItemList.ButtonIndexContribution, LegacyUIMenuWindow.ButtonType.Normal, this._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_BUTTON));
			this._window.SetButtonSize(LegacyUIBondContributionItemList.ButtonIndexContribution, 152f);
			this._window.SetButtonPosition(LegacyUIBondContributionItemList.ButtonIndexContribution, -160f);
		}

		private void CreateList()
		{
			this._scrollArea.InitList();
			// Passes the empty-list message to the scroll area after InitList has built the list
			// from the current data.
			this._scrollArea.ShowEmptyText(this._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_LIST_EMPTY), this._uiCreator);
		}

		private string GetItemStackText(UIItemListData data)
		{
			// Non-stackable items show no stack text. A selected stack fills the template with the
			// full stack and what is left after the selection. Example: itemStack 10 with
			// selectedStack 3 gives 10 and 7.
			if (data.masterData.IsStack())
			{
				if (data.selected)
				{
					return TextUtil.Replace(this._message.presentMenuMessage.GetMessage(PresentMenuMsgNo.PRESENT_MENU_MSG_LIST_SELECTED), data.itemStack.ToString(), (data.itemStack - data.selectedStack).ToString());
				}
				return TextUtil.Replace(this._message.fieldMessage.GetMessage(1003), data.itemStack.ToString());
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Keeps the selected mark, stack text and button type together: a selected row shows
		/// Remove, and any other row shows Select.
		/// </summary>
		private void UpdateButtonSelected(LegacyUIItemButton button, UIItemListData data)
		{
			button.SetSelected(data.selected);
			button.SetItemStack(this.GetItemStackText(data));
			if (data.selected)
			{
				button.SetButtonType(LegacyUIItemButton.ButtonType.Remove);
			}
			else
			{
				button.SetButtonType(LegacyUIItemButton.ButtonType.Select);
			}
		}

		private void UpdateItemEnabled(LegacyUIItemButton button, UIItemListData data)
		{
			bool usable = data.usable;
			// A locked weapon or armour is disabled even when the point budget would allow it.
			if (data.canLockItem && data.uniqueData.locked)
			{
				usable = false;
			}
			if (usable)
			{
				button.SetColor(Color.white);
				button.SetEnabled(true);
			}
			else
			{
				button.SetColor(UIGlobal.GRAYOUT_COLOR);
				button.SetEnabled(false);
			}
		}

		private bool IsSkipFilter(ItemData itemData)
		{
			return LegacyUISortFilterItem.IsSkipFilter(itemData, this._filterList);
		}

		/// <summary>
		/// The ItemSort is created on first use and reused. Each call sets the type and caches data
		/// for it, then sorts the first itemNum entries of bag.items.
		/// </summary>
		private void Sort(ItemSortType sortType, ItemBag bag)
		{
			if (this._itemSort == null)
			{
				this._itemSort = new ItemSort();
			}
			this._itemSort.SetItemSortType(sortType);
			this._itemSort.CacheBySortType(sortType, bag.items, bag.itemNum, this._masterDatas, bag);
			this._itemSort.ExecuteItemSort(bag.items, bag.itemNum);
		}
	}
}
