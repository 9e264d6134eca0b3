/*
 * Drives the housing block selection menu: a tabbed background, a vertical grid of reusable block
 * cells, and a detail panel for the chosen block. CreateListFromInventory wraps the inventory
 * entries once; SetTabType then filters them by category into the grid's data, re-marks the stored
 * selection by master item id and scrolls toward it. The grid recycles 16 cells, calling
 * UpdateItem to bind a data index to a cell slot, and pointer-up events reach SelectItem, which
 * moves the selection flag between data entries and refreshes the detail panel. Update must run
 * every frame so tab presses are handled and visible cells finish loading their icons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
		public class LegacyUIHousingBlockListMenu: LegacyUITableViewListener
		{
				private const int WindowWidth = 600;
				private const int WindowHeight = 664;

		private const int ScrollAreaWidth = 400;
		private const int ScrollAreaHeight = 288;
		private const int ScrollObjectNum = 16;
		private const int ScrollColumn = 4;
		private const float ButtonWidth = 128;
		private const float ButtonHeight = 64;

		private LegacyUIHousingMenuBackGround _backGround;

		private LegacyUIListBase<UIHousingBlockData,LegacyUIHousingBlockListItem> _scrollArea;

		private LegacyUIHousingBlockDetail _blockDetail;

		UIHousingBlockData _selectedData;
		UIHousingBlockData[] _allInventoryListData;	//インベントリから取ってきたインベントリリスト
		private HousingObjectCategory _currentTabCategory;
		private UIResourceManager _iconResourceManager;
		private FieldMessageResource messageResource;
		/// <summary>
		/// Owned by this menu and emptied in Destroy, unlike the grid's icon manager, which is
		/// passed in and is not cleared here.
		/// </summary>
		private UIResourceManager _detailIconResourceManager = new UIResourceManager (1);

		public LegacyUIHousingBlockListMenu (UICanvas uiCanvas, LegacyUICreator uiCreator, UIResourceManager iconResourceManager, FieldMessageResource message)
		{
				_iconResourceManager = iconResourceManager;
				
				messageResource = message;
				_backGround = new LegacyUIHousingMenuBackGround (uiCanvas.canvasTransform, "BlockListMenu", uiCreator, message);
				_blockDetail = new LegacyUIHousingBlockDetail (_backGround.GetTransform (), "BlockDetail", uiCreator, _detailIconResourceManager, message);
				_blockDetail.SetAnchor (RectTransformAnchor.Top);

				_scrollArea = new LegacyUIListBase<UIHousingBlockData,LegacyUIHousingBlockListItem> (_backGround.GetTransform (), "ScrollArea");
			_scrollArea.CreateScrollAreaObject (LegacyUIScrollbar.ScrollDirection.Vertical, LegacyUIHousingBlockListItem.Width, LegacyUIHousingBlockListItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			// UpdateItem is called with a cell slot and a data index whenever the grid needs a
			// cell refilled.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse (true);
				CreateScrollItems (ScrollObjectNum, uiCreator);

				LocateObjects ();
		}

		LegacyUIRawImageButton CreateButton (Object texture, LegacyUICreator uiCreator)
		{
				LegacyUIRawImageButton button = new LegacyUIRawImageButton (uiCreator);
				button.SetParent (_backGround.GetTransform ());
				button.baseImage.SetImage (texture);

				button.baseImage.SetUVPixel (512, 88, 56, 56);
				button.baseImage.SetNinePatchBorder (24, 24, 24, 24);
				button.SetSize (ButtonWidth, ButtonHeight);
				button.SetColliderSize (ButtonWidth, ButtonHeight);
				return button;
		}

		//スクロールができる枠を作る
		void CreateScrollItems (int num, LegacyUICreator uiCreator)
		{
				_scrollArea.CreateMenuItems (num);
				RectTransform parent = _scrollArea.GetContentRectTransform ();
				// Only the first cell builds its UI objects; the rest clone its GameObject and
				// rebind through Duplicate, so every cell shares the first one's layout.
				for (int i = 0; i < num; ++i) {
						LegacyUIHousingBlockListItem item;
						if (i < 1) {
								item = new LegacyUIHousingBlockListItem (parent, uiCreator, _iconResourceManager);
						} else {
								GameObject res = Object.Instantiate(_scrollArea.GetItem(0).gameObject);
								item = new LegacyUIHousingBlockListItem (_iconResourceManager);
								item.Duplicate (parent, res);
						}
						_scrollArea.AddScrollItem (item);
				}
		}

		public void Destroy ()
		{
				//リストの削除
				if (_scrollArea != null) {
						_scrollArea.Destroy ();
						_scrollArea = null;
				}

				//UI部分の削除
				if (_backGround != null) {
						_backGround.Destroy ();
						_backGround = null;
				}

				_detailIconResourceManager.deleteAll ();
		}

		public void Update ()
		{
			// The else-if handles at most one tab change per frame, and pressing the tab already
			// shown does nothing.
			if (_currentTabCategory != HousingObjectCategory.Block
			   && _backGround.GetPushedTab (HousingObjectCategory.Block)) {
				this.SetTabType (HousingObjectCategory.Block);
				SoundManager.PlaySE (1004);
			} else if (_currentTabCategory != HousingObjectCategory.Furniture
			   && _backGround.GetPushedTab (HousingObjectCategory.Furniture)) {
				this.SetTabType (HousingObjectCategory.Furniture);
				SoundManager.PlaySE (1004);
			}

				_scrollArea.Update ();
				// Cells hidden by UpdateItem are skipped, so only cells showing data advance their
				// icon loading.
				for (int i = 0; i < _scrollArea.GetItemCount(); i++) { 
						if (!_scrollArea.GetItem(i).IsActive()) {	
								continue;
						}
						_scrollArea.GetItem(i).Update();
				}
				_blockDetail.Update ();
		}

		public void SetActive (bool b)
		{
				_backGround.SetActive (b);
		}

		public void SetPosition (float x, float y)
		{
				_backGround.SetPosition (x, y);
		}

		private void LocateObjects ()
		{
				_scrollArea.SetPosition (0, -100);
				_blockDetail.SetPosition (0, -128);
		}

		/// <summary>
		/// Must run before SetTabType, which iterates the stored array.
		/// </summary>
		public void CreateListFromInventory (HousingBlockItemData[] a_inventory_item)
		{
				_allInventoryListData = ConvertListData (a_inventory_item);
		}

		private UIHousingBlockData[] ConvertListData (HousingBlockItemData[] a_inventory_item)
		{
				UIHousingBlockData[] ret = new UIHousingBlockData[a_inventory_item.Length];
				for (int i = 0; i < a_inventory_item.Length; i++)
				{
						var item = a_inventory_item [i];
						UIHousingBlockData data = new UIHousingBlockData ();
						data.blockItemData = item;
						// This index is provisional; SetTabType overwrites it with the entry's
						// position inside the filtered tab.
						data.allIndex = i;
						ret [i] = data;
				}
				return ret;
		}

		public void SetCurrentSelectData (UIHousingBlockData selectData)
		{
				_selectedData = selectData;
				if (_selectedData != null) {
						_blockDetail.SetData (selectData);
				} else {
						_blockDetail.SetData (null);
				}
		}

		/// <summary>
		/// Index of the selected entry within the current tab's data, or -1 when the selection is
		/// not in this tab.
		/// </summary>
		int _selectedIndex = -1;
		public void SetTabType (HousingObjectCategory category)
		{
				_scrollArea.ClearData();
				_selectedIndex = -1;
				for(int i = 0; i < _allInventoryListData.Length; i++)
				{
						UIHousingBlockData item = _allInventoryListData [i];
						if (item.blockItemData.objData.category != category)
						{
								continue;
						}

			// The entry's allIndex becomes its position among the filtered data, so
			// GetData(allIndex) finds it again; when nothing is selected, the entry's old selected
			// flag is left unchanged.
			int currentIndex = _scrollArea.GetDataCount ();
			item.allIndex = currentIndex;
						if (_selectedData != null) {
								// Selection is matched by master item id, so an entry of the same
								// item in this tab is marked as selected.
								if (_selectedData.blockItemData.masterItemData.id == item.blockItemData.masterItemData.id) {
										item.selected = true;
										_selectedIndex = currentIndex;
								} else {
										item.selected = false;
								}
						}
						_scrollArea.AddData (item);
				}

		// Rounds up to whole rows: 9 entries in 4 columns give (9 + 3) / 4 = 3 rows.
		int totalRow = (_scrollArea.GetDataCount () + ScrollColumn - 1) / ScrollColumn;
				_scrollArea.InitList (ScrollColumn, totalRow, _scrollArea.GetDataCount ());
				_backGround.SetTabSelect (category);
		_currentTabCategory = category;

				if (_selectedIndex == -1) {
						_scrollArea.SetScrollPosition (0, 0);
				} else {
						// Scrolls so the selected row sits one row below the top, clamped to the
						// scrollable range. With 20 entries there are 5 rows and maxHeight = 5 *
						// 96 - 288 = 192; selected index 13 is row 3, giving (3 - 1) * 96 = 192,
						// while index 2 gives -96, which is clamped to 0.
						float maxHeight = Mathf.Max (totalRow * LegacyUIHousingBlockListItem.Height - ScrollAreaHeight, 0);
						float posY = Mathf.Clamp (((_selectedIndex / ScrollColumn) - 1) * LegacyUIHousingBlockListItem.Height, 0, maxHeight);
						_scrollArea.SetScrollPosition (0, posY);
				}
		}

		public void Open ()
		{
				_backGround.StartOpenAnimation ();
		}

		public void Close ()
		{
				_backGround.StartCloseAnimation ();
		}

		public bool GetPushedCancel ()
		{
				return _backGround.GetPushedCancel ();
		}

		public bool GetPushedDecision ()
		{
				return _backGround.GetPushedDecide ();
		}

		public UIHousingBlockData GetSelectedBlock ()
		{
				return _selectedData;
		}

	private void SelectItem(LegacyUIHousingBlockListItem item)
	{
				int newSelectedIndex = 0;
				// Clicking the entry that is already selected returns early, with no sound and no
				// change to the selection.
				if (_selectedIndex != item.itemData.allIndex)
		{
			item.itemData.selected = true;
						item.SetSelected (true);
						_blockDetail.SetData (item.itemData);
						newSelectedIndex = item.itemData.allIndex;
			_selectedData = item.itemData;
						SoundManager.PlaySE (1004);
				}
				else
				{
						return;
				}

				//前回の選択物
				if (_selectedIndex >= 0)
				{
						UIHousingBlockData lastsSelectedData = _scrollArea.GetData (_selectedIndex);
						lastsSelectedData.selected = false;

						for (int i = 0; i < _scrollArea.GetItemCount(); i++) { 
								if (!_scrollArea.GetItem(i).IsActive()) {	
										continue;
								}
								if (_scrollArea.GetItem(i).itemData == lastsSelectedData) {
										_scrollArea.GetItem(i).SetSelected (false);
										break;
								}
						}
				}

				_selectedIndex = newSelectedIndex;
		}

		//メニューに表示する中身
		public void UpdateItem (int startIndex, int allIndex)
		{
				LegacyUIHousingBlockListItem item = _scrollArea.GetItem (startIndex);
				UIHousingBlockData data = null;
				if (allIndex >= _scrollArea.GetDataCount ()) {
					item.SetActive (false);
						return;
				}
				item.SetActive (true);
		data = _scrollArea.GetData (allIndex);
		//表示文字などを変える
				var msg = TextUtil.Replace (messageResource.itemMenuMessage.GetMessage (2001), data.blockItemData.stack.ToString ());
		// SetData restarts icon loading for the cell, and SetSelected reapplies the data's flag so
		// a reused cell does not keep the previous entry's frame.
		item.SetData (data);
				item.SetItemStack (msg);
				item.SetSelected (data.selected);
		}

		public void OnPointerDown (PointerEventData e, int viewIndex)
		{

		}

		/// <summary>
		/// The viewIndex argument is not used; the pressed cell is found by hit-testing each
		/// visible cell, and only the first hit is selected.
		/// </summary>
		public void OnPointerUp (PointerEventData e, int viewIndex)
		{
				for (int i = 0; i < _scrollArea.GetItemCount(); i++) { 
						LegacyUIHousingBlockListItem item = _scrollArea.GetItem (i);
						if (!item.IsActive ()) {          
								continue;
						}
						if (item.GetPushedButton (e)) {
								SelectItem (item);

								break;
						}
				}
		}
		}
		/// <summary>
		/// Inventory entry; stack is the count shown in each cell, and objData supplies the
		/// category and model name used by the list.
		/// </summary>
		public class HousingBlockItemData
		{
				public int stack;
				public ItemData masterItemData;
				public HousingObjectData objData;
		}

		/// <summary>
		/// Per-tab view of an inventory entry; allIndex and selected are rewritten by SetTabType
		/// and SelectItem.
		/// </summary>
		public class UIHousingBlockData
		{
				public int allIndex;
				public bool selected;
				public HousingBlockItemData blockItemData;
		}
}
