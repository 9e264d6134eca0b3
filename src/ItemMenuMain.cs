using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item menu: the bag's items to use, sort or discard. An item that opens another screen (status, teleport, beauty salon, rename, web shop) ends the menu with that screen in GetResult, holding the item to use once that screen is done.
	/// </summary>
	public class ItemMenuMain : SidePanelMenuMain, UIControllableObserverListner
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

		private enum MenuType { Item, Back }

		private ItemMenuResult _result = new ItemMenuResult();
		private FieldMain _field;
		private MasterDatas _masterDatas;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private LegacyUIItemList _itemList;
		private LegacyUISortFilterItem _sortPopup;
		private UIControllableObserver _observer;
		// the item whose use request is in flight (null when none)
		private UniqueItemData _usingItem;

		public ItemMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
			_field = field;
			_masterDatas = masterDatas;
			_userData = userData;
			_uiCreator = uiCreator;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(14);
			_observer = new UIControllableObserver(canvas, this);
			UIGlobal.uiManager.instantiateAndAdd(_observer);	// スクロールビュー動作用
			_itemList = new LegacyUIItemList(canvas, _message, LegacyUIItemList.LayoutFlag.None, masterDatas, saveData, userData.inventory, uiCreator);
			_itemList.SetTitle(_message.itemMenuMessage.GetMessage(1));
			_itemList.SetSortButtonActive(true);
			_itemList.SetFilterButtonActive(false);
			_itemList.SetSpecialActionButtonActive(false);
			_itemList.SetOnItemListUpdateCallBack(OnItemListUpdate);
			_itemList.pointerUpCallBack = OnSelectItem;
			_itemList.pointerUpSortButtonCallBack = OnSortButton;
			_itemList.StartOpenAnimation();
			UpdateItemList();
		}

		public new void Update()
		{
			base.Update();
			if (!IsOpen)
			{
				CloseList();
				return;
			}
			_itemList.Update();
			if (_sortPopup != null)
			{
				_sortPopup.Update();
				UpdateSortPopup();
			}
		}

		public new void Destroy()
		{
			CloseList();
			base.Destroy();
		}

		public void GetResult(out ItemMenuResult result)
		{
			result = _result;
		}

		/// <summary>
		/// The answer to a use request sent from this menu: the bag is already updated, so the list is rebuilt with the result's message.
		/// </summary>
		public void OnRecvInventoryUpdateEventForItemUse(InventoryUpdateEvent packet)
		{
			if (_usingItem == null || packet.tradeType != TradeType.ItemUse)
			{
				return;
			}
			ItemData itemData = _usingItem.GetItemData(_masterDatas);
			_field.inventoryRequests.Remove(_usingItem.itemId);
			_usingItem = null;
			bool success = packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR;
			ShowMessage(success ? TextUtil.Replace(_message.itemMenuMessage.GetMessage(FieldItemMenuMessage.Id.Used), itemData.name) : _message.itemMenuMessage.GetMessage(FieldItemMenuMessage.Id.UseFailed));
			UpdateItemList();
			_itemList.SetEnableControl(true);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.Item, SideMenuIcon.Item, _message.itemMenuMessage.GetMessage(1));
			return (int)MenuType.Item;
		}

		private void UpdateItemList()
		{
			ItemBag bag = _userData.inventory.bag;
			_itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, bag, IsExcludeItem);
			_itemList.SetCount(bag.GetUIItemNum(_masterDatas), bag.maxNum);
		}

		private static bool IsExcludeItem(UniqueItemData uniqueItemData, ItemData itemData, SortFilterTypeData[] filterList)
		{
			return !itemData.IsShownInItemBag();
		}

		/// <summary>
		/// Each row shows its stack and a Use button, grey when the item cannot be used.
		/// </summary>
		private void OnItemListUpdate(LegacyUIItemButton button, UIItemListData data)
		{
			button.SetItemStack(data.uniqueData.stack.ToString());
			button.SetButtonText(_message.itemMenuMessage.GetMessage(FieldItemMenuMessage.Id.Use));
			button.SetColor(data.masterData.IsUse() ? Color.white : UIGlobal.GRAYOUT_COLOR);
		}

		/// <summary>
		/// The row's Use button: an item that opens another screen ends the menu with it; any other usable item is used on the leader.
		/// </summary>
		private void OnSelectItem(UIItemListData data, LegacyUIItemButton.PushedButtonType pushedButtonType)
		{
			if (pushedButtonType != LegacyUIItemButton.PushedButtonType.Use || _usingItem != null)
			{
				return;
			}
			if (!data.masterData.IsUse())
			{
				SoundManager.PlaySE(1005);
				ShowMessage(_message.itemMenuMessage.GetMessage(FieldItemMenuMessage.Id.CannotUse));
				return;
			}
			SoundManager.PlaySE(1004);
			MenuResult next = GetMenuResult(data.masterData);
			if (next != MenuResult.None)
			{
				_result.menuResult = next;
				_result.noUseItem = data.uniqueData;
				OnPointerUpMenuBackButton(true);
				return;
			}
			_usingItem = data.uniqueData;
			_field.inventoryRequests.Add(data.uniqueData.itemId);
			_fieldContext.sendBuffer.SendItemUseInventoryForItem(_field.saveData.GetLeader().id, data.uniqueData.uniqueId);
			_itemList.SetEnableControl(false);
		}

		/// <summary>
		/// The screen an item's first effect opens, None for an item used here.
		/// </summary>
		public static MenuResult GetMenuResult(ItemData itemData)
		{
			if (itemData.IsPartnerBuildUpItem())
			{
				return MenuResult.Status;
			}
			switch (itemData.itemEffects[0].type)
			{
			case CommandEffectType.Teleport: return MenuResult.Teleport;
			case CommandEffectType.BeautySalonForPlayer: return MenuResult.BeautySalonForPlayer;
			case CommandEffectType.BeautySalonForPartner: return MenuResult.BeautySalonForPartner;
			case CommandEffectType.PlayerRename: return MenuResult.PlayerRename;
			case CommandEffectType.PartnerRename: return MenuResult.PartnerRename;
			case CommandEffectType.OddEyeBeautySalonForPlayer: return MenuResult.OddEyeBeautySalonForPlayer;
			case CommandEffectType.OddEyeBeautySalonForPartner: return MenuResult.OddEyeBeautySalonForPartner;
			case CommandEffectType.GachaTicketId: return MenuResult.WebShop;
			default: return MenuResult.None;
			}
		}

		private void OnSortButton()
		{
			if (_sortPopup == null)
			{
				_sortPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
			}
			_sortPopup.SetSortFilterTypeCategory(SortFilterTypeCategory.Sort);
			_sortPopup.CreateItemSortText();
			_sortPopup.SetSelectedIndexByTag((int)_itemList.GetSortType());
			_sortPopup.Open();
			_itemList.SetEnableControl(false);
		}

		/// <summary>
		/// Close puts back the sort the popup opened with; Decision sorts the list by the chosen one.
		/// </summary>
		private void UpdateSortPopup()
		{
			switch (_sortPopup.GetPushedButtonType())
			{
			case LegacyUIPopupWindow.PushedButtonType.Close:
				_sortPopup.RestoreSelectedIndex();
				_sortPopup.Close();
				_itemList.SetEnableControl(true);
				break;
			case LegacyUIPopupWindow.PushedButtonType.Decision:
				_sortPopup.Close();
				_itemList.SetSortType((ItemSortType)_sortPopup.GetSelectedType());
				UpdateItemList();
				_itemList.SetEnableControl(true);
				break;
			}
		}

		public void CalledChangedScreenSize()
		{
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (_itemList != null)
			{
				_itemList.SetEnableControl(enable && _usingItem == null);
			}
		}

		private void ShowMessage(string text)
		{
			_field.uiCommon.uiPopupMessageManager.setReservedOutSideScreenMessage(text);
		}

		private void CloseList()
		{
			if (_sortPopup != null)
			{
				_sortPopup.Destroy();
				_sortPopup = null;
			}
			if (_itemList != null)
			{
				_itemList.StartCloseAnimation();
				_itemList.Destroy();
				_itemList = null;
			}
			if (_observer != null)
			{
				_observer.setDestroyImmediately();
				_observer = null;
			}
		}
	}
}
