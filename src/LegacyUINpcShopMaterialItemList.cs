/*
 * Wraps a vertical scroll list with row reuse that shows a shop entry's costs, three rows at a
 * time. The constructor creates the scroll area and four row views. UpdateItemList rebuilds the
 * data list from a shop entry and starts the list again. The scroll area calls UpdateItem to put a
 * data entry into the row view that is showing it. The other members pass position, control
 * enabling, updates and animation on to the scroll area.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUINpcShopMaterialItemList : IUIAnimationLoop, LegacyUITableViewListener
	{
		const int ScrollAreaWidth = 432;
		/// <summary>
		/// Three 72 pixel rows are visible at once. The constructor passes ScrollAreaHeight / 3 =
		/// 72 as the row height, which matches the row's Height.
		/// </summary>
		const int ScrollAreaHeight = 72 * 3;
		
		FieldMessageResource _message;
		LegacyUICreator _uiCreator;
		LegacyUIListBase<UINpcShopMaterialItemData, LegacyUINpcShopMaterialItem> _scrollArea;
		
		public LegacyUINpcShopMaterialItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_message = message;
			_uiCreator = uiCreator;
			_scrollArea = new LegacyUIListBase<UINpcShopMaterialItemData, LegacyUINpcShopMaterialItem>(parent, string.Empty);
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, ScrollAreaHeight / 3, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			// Four row views serve three visible rows. With reuse turned on, the scroll area
			// refills them through UpdateItem rather than holding one view for each entry.
			CreateMenuItems(4, uiCreator);
		}
		public void Destroy()
		{
			// Clears the field so that a second call to Destroy does nothing.
			if (_scrollArea != null) {
				_scrollArea.Destroy();
				_scrollArea = null;
			}
		}
		public void Update()
		{
			_scrollArea.Update();
		}

		/// <summary>
		/// Entries are added in a fixed order: Zell if costGold is above zero, then casino medals
		/// if costCasinoMedal is above zero, then each non-null cost item.
		/// </summary>
		public void UpdateItemList(UINpcShopItemData npcShopItemData, MasterDatas masterDatas)
		{
			_scrollArea.ClearData();
			if (npcShopItemData.costGold > 0) {
				UINpcShopMaterialItemData matData = new UINpcShopMaterialItemData();
				matData.materialType = UINpcShopMaterialItemData.MaterialType.Zell;
				matData.itemData = null;
				matData.needLevel = 0;
				matData.needNum = npcShopItemData.costGold;
				matData.haveNum = npcShopItemData.costExistGold;
				matData.itemIconType = ItemIconType.None;
				_scrollArea.AddData(matData);
			}
            if (npcShopItemData.costCasinoMedal > 0)
            {
                UINpcShopMaterialItemData matData = new UINpcShopMaterialItemData();
                matData.materialType = UINpcShopMaterialItemData.MaterialType.CasinoMedal;
                matData.itemData = null;
                matData.needLevel = 0;
                matData.needNum = npcShopItemData.costCasinoMedal;
                matData.haveNum = npcShopItemData.costExistCasinoMedal;
                matData.itemIconType = ItemIconType.None;
                _scrollArea.AddData(matData);
            }
			// Null slots are skipped, but i still indexes the level and count arrays, so those
			// arrays must be at least as long as costItemDatas and aligned with it.
			for (int i = 0; i < npcShopItemData.costItemDatas.Length; i++) {
				ItemData iitm = npcShopItemData.costItemDatas[i];
				if (iitm != null) {
					UINpcShopMaterialItemData matData = new UINpcShopMaterialItemData();
					matData.materialType = UINpcShopMaterialItemData.MaterialType.None;
					matData.itemData = iitm;
					matData.needLevel = npcShopItemData.costItemLevels[i];
					matData.needNum = npcShopItemData.costItemNums[i];
					matData.haveNum = npcShopItemData.costExistItemNums[i];
					matData.itemIconType = LegacyUIUtil.GetItemIcon(iitm, masterDatas);
					_scrollArea.AddData(matData);
				}
			}
			CreateList();
		}
		public void SetPosition(float x, float y)
		{
			_scrollArea.SetPosition(x, y);
		}
		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
		}
		/// <summary>
		/// Has the same effect as SetEnableControl.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			_scrollArea.SetEnableControl(enable);
		}
		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}
		/// <summary>
		/// startIndex picks the row view to fill and allIndex picks the data entry it shows.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUINpcShopMaterialItem item = _scrollArea.GetItem(startIndex);
			UINpcShopMaterialItemData itemData = _scrollArea.GetData(allIndex);
			item.SetData(itemData, _message);
		}
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{}
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{}

		/// <summary>
		/// Only the first view is built with CreateObjects. The rest clone its GameObject and
		/// attach to the clone through Duplicate, so view 0 must exist and be registered before the
		/// loop reaches i = 1.
		/// </summary>
		void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.CreateMenuItems(num);
			RectTransform content = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++) {
				LegacyUINpcShopMaterialItem menuItem;
				if (i < 1) {
					menuItem = new LegacyUINpcShopMaterialItem(content);
					menuItem.CreateObjects(uiCreator);
				} else {
					GameObject obj = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
					menuItem = new LegacyUINpcShopMaterialItem();
					menuItem.Duplicate(content, obj);
				}
				_scrollArea.AddScrollItem(menuItem);
			}
		}
		void CreateList()
		{
			_scrollArea.InitList();
			// Passes the EMPTY message to the scroll area as its empty-list text.
			_scrollArea.ShowEmptyText(_message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.EMPTY), _uiCreator);
		}
	}
}
