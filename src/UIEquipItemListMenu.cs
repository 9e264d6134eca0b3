/*
 * Builds and runs a tabbed equipment picker: a 4-column grid of item cells with equip, details,
 * filter and sort buttons. The constructor creates the tab window, frame, scroll area and 24
 * reusable cells, then SetSize and LocateObjects lay them out. UpdateItemListByBag or
 * UpdateItemListByExternal sorts the items, and UpdateItemList filters them into row data, picks a
 * selection and sets the scroll position. The scroll area then calls UpdateItem to bind rows to
 * visible cells. Update polls buttons and tabs once per frame and fires the public callbacks,
 * while pointer-up and long-press from the table view select items. The selection survives
 * rebuilds through _selectedUniqueItemId, and _pickupId with the tutorial context limits which
 * rows are usable.
 */
using UnityEngine;

using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// UIイクイップアイテムリストメニュークラス
    /// </summary>
    public class UIEquipItemListMenu : LegacyUITableViewListener, UITableViewLongPressListener
    {
        /// <summary>
        /// Called by SelectItem when the player taps a different item, and by UpdateItemList after
        /// every rebuild. In SelectItem the flag is always true, because allIndex is never
        /// negative. UpdateItemList passes null and false when the rebuilt list has no rows.
        /// </summary>
        public delegate void SelectedCallBack(UIEquipListItemData itemData, bool selected);

        /// <summary>
        /// Receives the tag of the pushed tab, after Update has already made that tab the selected
        /// one.
        /// </summary>
        public delegate void ChangeTabCallBack(int tabType);
        public ChangeTabCallBack changeTabCallBack;

        public SelectedCallBack selectedCallBack;

        public delegate void OnPointerUpCallBack(UIEquipListItemData itemData);
        public OnPointerUpCallBack pointerUpCallBack;

        /// <summary>
        /// One signature serves two fields: the filter button and the sort button. Update invokes
        /// each after playing the decide sound.
        /// </summary>
        public delegate void OnPointerUpSortFilterButtonCallBack();
        /// <summary>
        /// フィルターボタン用コールバック
        /// </summary>
        public OnPointerUpSortFilterButtonCallBack pointerUpFilterButtonCallBack;
        /// <summary>
        /// ソートボタン用コールバック
        /// </summary>
        public OnPointerUpSortFilterButtonCallBack pointerUpSortButtonCallBack;

        /// <summary>
        /// 装備ボタン用コールバック
        /// </summary>
        public UIEquipItemDetailsMenu.OnPointerUpEquipButtonCallBack pointerUpEquipButtonCallBack;

        /// <summary>
        /// Passed to SetSize at the end of the constructor. The scroll height is derived from
        /// Height, so changing Height resizes the grid.
        /// </summary>
        private const float Width = 540.0f;
        private const float Height = 630.0f;

        /// <summary>
        /// ScrollAreaHeight only sizes the frame at construction. SetSize recomputes the scroll
        /// height: with visible tabs, 630 - 64 - 16 - 75 = 475; without tabs, 630 - 16 - 75 = 539.
        /// </summary>
        private const int ScrollAreaWidth = 500;
        private const int ScrollAreaHeight = 480;
        /// <summary>
        /// Number of cells created once. Because the scroll area is set to reuse, these cells are
        /// rebound through UpdateItem as the list scrolls, so the item count is not limited to 24.
        /// </summary>
        private const int ScrollItemNum = 24;
        /// <summary>
        /// Row count is the ceiling of items / 4. For 10 items, (10 + 3) / 4 = 3 rows. Scroll
        /// offsets multiply a row index by 125, the cell size given to CreateScrollAreaObject.
        /// </summary>
        private const int ScrollColumn = 4;
        private const float HeaderSize = 16;
        private const float FooterSize = 75;

        /// <summary>
        /// Applied to every button in CreateButton.
        /// </summary>
        private const float ButtonPriority = -5.0f;

        private StatusMenuContext _context;
        private LegacyUICreator _uiCreator;

        private Inventory _inventory;

        private SaveData _saveData;

        /// <summary>
        /// UIリソースマネージャ
        /// </summary>
        private UIResourceManager _uiResourceManager;
        /// <summary>
        /// タブウィンドウ
        /// </summary>
        private UIEquipTabWindow _tabWindow;
        /// <summary>
        /// ベースフレーム画像
        /// </summary>
        private LegacyUIRawImage _baseFrameImage;
        /// <summary>
        /// スクロールエリア
        /// </summary>
        private LegacyUIListBase<UIEquipListItemData, UIEquipListItem> _scrollArea;
        /// <summary>
        /// 装備ボタン
        /// </summary>
        private LegacyUIRawImageButton _equipButton;
        /// <summary>
        /// 詳細ボタン
        /// </summary>
        private LegacyUIRawImageButton _detailsButton;
        /// <summary>
        /// 詳細メニュー
        /// </summary>
        private UIEquipItemDetailsMenu _detailsMenu;
        /// <summary>
        /// フィルターボタン
        /// </summary>
        private LegacyUIRawImageButton _filterButton;
        /// <summary>
        /// ソートボタン
        /// </summary>
        private LegacyUIRawImageButton _sortButton;

        /// <summary>
        /// Created on the first Sort or SortBag call and reused after that.
        /// </summary>
        private ItemSort _itemSort;

        /// <summary>
        /// Recomputed by SetListType at the start of each UpdateItemList; IsSkipByCategory reads it
        /// to decide which items to hide.
        /// </summary>
        private ListType _listType = ListType.All;

        /// <summary>
        /// 選択したindex
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary>
        /// チュートリアル対象アイテムのID
        /// </summary>
        private int _pickupId = 0;

        /// <summary>
        /// Keeps the selection by item identity across rebuilds, because allIndex changes when
        /// sorting or filtering reorders rows. Zero means nothing is stored, and the rebuild then
        /// falls back to the item equipped in the current slot, or to the first row.
        /// </summary>
        private long _selectedUniqueItemId;

        /// <summary>
        /// Snapshot of the context's selected slot index, taken on each rebuild.
        /// GetEquipCharacterType and the fallback selection compare equip indexes against it.
        /// </summary>
        private int _selectedEquipIndex;

        /// <summary>
        /// フィルターリスト
        /// </summary>
        private SortFilterTypeData[] _filterList = new SortFilterTypeData[]{};

        /// <summary>
        /// ソートタイプ
        /// </summary>
        private ItemSortType _sortType;

        /// <summary>
        /// When true, UpdateItemList adds no rows at all. OpenEmptyList sets it and Open clears it.
        /// </summary>
        private bool _isEmptyList;

        /// <summary>
        /// タブの種別
        /// </summary>
        public enum ListType
        {
            All,
            MainWeapon,
            SubWeapon,
            Head,
            Top,
            Bottom,
            Accessory,
            SubEquip,
            Max
        }

        /// <summary>
        /// Needs a context whose userData, saveData and message are set, because they are read here
        /// and in later calls.
        /// </summary>
        public UIEquipItemListMenu(RectTransform parent, StatusMenuContext context, UIResourceManager uiResourceManager, LegacyUICreator uiCreator)
        {
            this._context = context;
            this._inventory = context.userData.inventory;
            this._saveData = context.saveData;
            this._uiResourceManager = uiResourceManager;
            this._uiCreator = uiCreator;
            
            // One shared texture backs both the frame and every button; each element picks its own
            // pixel region of it with SetUVPixel.
            Object commonTex = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

            _tabWindow = new UIEquipTabWindow(parent, uiCreator);

            _baseFrameImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _baseFrameImage.SetParent(_tabWindow.GetRectTransform());
            _baseFrameImage.SetAnchor(RectTransformAnchor.Top);
            _baseFrameImage.SetImage(commonTex);
            _baseFrameImage.SetUVPixel(114, 196, 28, 28);
            _baseFrameImage.SetNinePatchBorder(13, 13, 13, 13);
            // Initial size only; SetSize later resizes the frame to the scroll area plus 20 by 17
            // pixels.
            _baseFrameImage.SetSize(ScrollAreaWidth, ScrollAreaHeight);

            _scrollArea = new LegacyUIListBase<UIEquipListItemData, UIEquipListItem>(_tabWindow.GetRectTransform(), "ScrollArea");
            // Passing this as the listener routes OnPointerDown and OnPointerUp here. The two 125
            // values are the cell width and height that the scroll offsets in UpdateItemList also
            // use.
            _scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 125, 125, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            _scrollArea.SetAnchor(RectTransformAnchor.Top);
            // The scroll area calls UpdateItem whenever a cell must show a different row.
            _scrollArea.updateItemCallBack = this.UpdateItem;
            _scrollArea.SetReuse(true);
            _scrollArea.SetLongPressListener(this);
            
            // Has to follow CreateScrollAreaObject, because the cells are parented to the scroll
            // area's content transform.
            CreateMenuItems(ScrollItemNum, uiCreator);

            // The equip button has no text yet; UpdateEquipButton sets Equip or Unequip once an
            // item is selected.
            _equipButton = CreateButton(_tabWindow.GetRectTransform(), uiCreator, commonTex);
            _equipButton.SetAnchor(RectTransformAnchor.BottomRight);
            _equipButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
            _equipButton.SetSize(130, 50);
            _equipButton.SetColliderSize(160, 80);
            _equipButton.SetPosition(-80, 37);            

            // Anchored to the same bottom-right corner as the equip button, and placed 140 pixels
            // further left.
            _detailsButton = CreateButton(_tabWindow.GetRectTransform(), uiCreator, commonTex);
            _detailsButton.SetAnchor(RectTransformAnchor.BottomRight);
            _detailsButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
            _detailsButton.SetSize(130, 50);
            _detailsButton.SetColliderSize(160, 80);
            _detailsButton.SetPosition(-220, 37);
            _detailsButton.SetText(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_DETAIL_MENU_DETAIL_BUTTON));

            _filterButton = CreateButton(_tabWindow.GetRectTransform(), uiCreator, commonTex);
            _filterButton.SetAnchor(RectTransformAnchor.BottomLeft);
            _filterButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
            _filterButton.SetSize(105, 50);
            _filterButton.SetColliderSize(135,80);
            _filterButton.SetPosition(65, 37);
            _filterButton.SetFontSize(16);
            _filterButton.SetText(context.message.fieldMessage.GetMessage(FieldMenuMessage.Uni.DATA_SORT_FILTER));

            // The sort button's collider is 180 wide, against 135 for the filter button, though
            // both are drawn 105 wide.
            _sortButton = CreateButton(_tabWindow.GetRectTransform(), uiCreator, commonTex);
            _sortButton.SetAnchor(RectTransformAnchor.BottomLeft);
            _sortButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
            _sortButton.SetSize(105, 50);
            _sortButton.SetColliderSize(180, 80);
            _sortButton.SetPosition(180, 37);
            _sortButton.SetFontSize(16);
            _sortButton.SetText(context.message.fieldMessage.GetMessage(FieldMenuMessage.Uni.DATA_SORT_NAME));

            // Replaces the provisional 480-pixel scroll height with one derived from Height, and
            // resizes the frame to match.
            SetSize(Width, Height);
            LocateObjects();

        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Destroy()
        {
            // Each member is nulled after destruction, so a second Destroy call skips what is
            // already gone.
            if (_equipButton != null)
            {
                _equipButton.Destroy();
                _equipButton = null;
            }
            if (_detailsButton != null)
            {
                _detailsButton.Destroy();
                _detailsButton = null;
            }
            if (_filterButton != null)
            {
                _filterButton.Destroy();
                _filterButton = null;
            }
            if (_sortButton != null)
            {
                _sortButton.Destroy();
                _sortButton = null;
            }
            if (_tabWindow != null)
            {
                _tabWindow.Destroy();
                _tabWindow = null;
            }
            if (_baseFrameImage != null)
            {
                _baseFrameImage.Destroy();
                _baseFrameImage = null;
            }
        }

        /// <summary>
        /// 詳細メニューのセット
        /// </summary>
        /// <param name="detailsMenu">詳細メニュー</param>
        public void SetDetailsMenu(UIEquipItemDetailsMenu detailsMenu)
        {
            this._detailsMenu = detailsMenu;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Handled outside the else-if chain below, so it can fire in the same frame as another
            // button. _detailsMenu must have been supplied through SetDetailsMenu before the
            // details button is usable.
            if (_detailsButton.GetPushedFlag() && _selectedIndex >= 0)
            {
                SoundManager.PlaySE(SoundManager.SE.SYS_DECIDE);

                _detailsMenu.Open(_scrollArea.GetData(_selectedIndex), _context.itemListEquipType, _context.currentCharacter);
            }
            // Equip, sort, filter and tabs form one else-if chain, so at most one of them is
            // handled per frame. No sound plays here for the equip button, and nothing happens if
            // no item is selected.
            if (_equipButton.GetPushedFlag())
            {
                if (_selectedIndex >= 0 && pointerUpEquipButtonCallBack != null)
                {
                    pointerUpEquipButtonCallBack.Invoke(_scrollArea.GetData(_selectedIndex));
                }
            }
            else if (_sortButton.GetPushedFlag())
            {
                SoundManager.PlaySE(SoundManager.SE.SYS_DECIDE);
                if (pointerUpSortButtonCallBack != null)
                {
                    pointerUpSortButtonCallBack.Invoke();
                }
            }
            else if (_filterButton.GetPushedFlag())
            {
                SoundManager.PlaySE(SoundManager.SE.SYS_DECIDE);

                if (pointerUpFilterButtonCallBack != null)
                {
                    pointerUpFilterButtonCallBack.Invoke();
                }
                // Returning here skips the cell and scroll-area updates for the frame in which the
                // filter button was handled.
                return;
            }
            else
            {
                // A negative tag means no tab was pushed this frame.
                int tag = _tabWindow.GetPushedTag();
                if (tag >= 0)
                {
                    SoundManager.PlaySE(SoundManager.SE.SYS_DECIDE);

                    _tabWindow.SelectTabByTag(tag);

                    if (changeTabCallBack != null)
                    {
                        changeTabCallBack(tag);
                    }
                }
            }

            // アイテムの更新
            for(int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                if (_scrollArea.GetItem(i).IsActive())
                {
                    _scrollArea.GetItem(i).Update();
                }
            }
            _scrollArea.Update();
        }

        /// <summary>
        /// Follows the tab window, so Close makes this false.
        /// </summary>
        public bool IsActive()
        {
            return _tabWindow.IsActive();
        }

        /// <summary>
        /// サイズのセット
        /// </summary>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public void SetSize(float width, float height)
        {
            // The extra 64 pixels are reserved for the tab row only while at least one tab is
            // visible. Example with height 630: 475 with tabs, 539 without.
            _tabWindow.SetSize(width, height);

            if (_tabWindow.GetVisibleTabNum() > 0)
            {
                _scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, height - 64 - HeaderSize - FooterSize);
            }
            else
            {
                _scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, height - HeaderSize - FooterSize);
            }

            // Frame size from the scroll area: 500 x 475 gives 520 x 492.
            _baseFrameImage.SetSize(_scrollArea.GetScrollAreaSize().x + 20, _scrollArea.GetScrollAreaSize().y + 17);
            LocateObjects();
            
        }

        /// <summary>
        /// ポジションのセット
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public void SetPosition(float x, float y)
        {
            _tabWindow.SetPosition(x, y);
            LocateObjects();
        }

        /// <summary>
        /// 全体で使用するEnableStateのセット
        /// </summary>
        /// <param name="enable">有効フラグ</param>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            // Applies the flag straight to the buttons with SetEnableControl, whereas the
            // SetEnableControl method below goes through SetEnableControlReserve.
            _tabWindow.TotalizedEnableStatedChanged(enable);

            _detailsButton.SetEnableControl(enable);
            _equipButton.SetEnableControl(enable);
            _filterButton.SetEnableControl(enable);
            _sortButton.SetEnableControl(enable);
            _scrollArea.SetEnableControlTableView(enable);
            _scrollArea.SetScrollAreaEnabled(enable);
        }

        public void SetEnableControl(bool b)
        {
            _tabWindow.SetEnableControl(b);
            _detailsButton.SetEnableControlReserve(b);
            _equipButton.SetEnableControlReserve(b);
            _filterButton.SetEnableControlReserve(b);
            _sortButton.SetEnableControlReserve(b);
            _scrollArea.SetEnableControlTableView(b);
            _scrollArea.SetScrollAreaEnabled(b);
        }

        /// <summary>
        /// タブウィンドウの取得
        /// </summary>
        /// <returns>タブウィンドウ</returns>
        public UIEquipTabWindow GetTabWidnow()
        {
            return _tabWindow;
        }

        /// <summary>
        /// オープン
        /// </summary>
        /// <param name="pickupId">ピックアップID</param>
        public void Open(int pickupId)
        {
            // Clears the selection so the next rebuild picks the equipped item or the first row.
            // It does not build the list or show the window itself.
            this._pickupId = pickupId;
            _selectedIndex = -1;
            _selectedUniqueItemId = 0;
            _isEmptyList = false;

            // During a tutorial every control starts disabled; SelectItem later re-enables only
            // the equip button while the select-item sequence runs.
            if (_context.tutorialContext != null)
            {
                SetEnableControl(false);
            }
            else
            {
                SetEnableControl(true);
            }
        }

        /// <summary>
        /// Sets the flag before rebuilding, so UpdateItemList adds no rows, hides both buttons and
        /// reports null to selectedCallBack.
        /// </summary>
        public void OpenEmptyList()
        {
            _isEmptyList = true;

            UpdateItemListByBag(false);

            _scrollArea.ShowEmptyText(_context.message.statusMenuMessage.GetMessage(StatusMenuMessage.Uni.EMPTY_MESSSAGE_LISTBOX), _uiCreator);
        }

        /// <summary>
        /// 外部リストによるアイテム一覧更新
        /// </summary>
        /// <param name="items">アイテムのリスト</param>
        /// <param name="prevScrollPos">前回のスクロール位置から再開するかどうか</param>
        public void UpdateItemListByExternal(UniqueItemData[] items, bool prevScrollPos)
        {
            // Sorts with the current sort type before rows are built, so allIndex follows sorted
            // order. An empty result shows a different message from the bag path.
            Sort(_sortType, items);

            UpdateItemList(items, items.Length, prevScrollPos);

            _scrollArea.ShowEmptyText(_context.message.statusMenuMessage.GetMessage(StatusMenuMessage.Uni.LIST_EMPTY_MISSION_COMPLETE), _uiCreator);
        }

        public void UpdateItemListByBag(bool prevScrollPos)
        {
            // Only the first bag.itemNum entries of bag.items are sorted and listed.
            ItemBag bag = this._inventory.bag;

            SortBag(_sortType, bag);

            UpdateItemList(bag.items, bag.itemNum, prevScrollPos);

            _scrollArea.ShowEmptyText(_context.message.statusMenuMessage.GetMessage(StatusMenuMessage.Uni.EMPTY_MESSSAGE_LISTBOX), _uiCreator);
        }

        /// <summary>
        /// クローズ
        /// </summary>
        public void Close()
        {
            // Only hides the window; row data, selection and callbacks are kept for the next open.
            _tabWindow.SetActive(false);
        }

        public void StartOpenAnimation()
        {
            _tabWindow.StartOpenAnimation();
        }

        public void StartCloseAnimation()
        {
            _tabWindow.StartCloseAnimation();
        }

        /// <summary>
        /// Rebuilds the open list from the bag; the empty mode set by OpenEmptyList stays in force.
        /// A closed list (no slot chosen, or the templates in its place) is built when it opens.
        /// </summary>
        public void UpdateList(bool prevScrollPos)
        {
            // IsActive follows the tab window, so after Close this call does nothing.
            if (IsActive())
            {
                UpdateItemListByBag(prevScrollPos);
            }
        }

        /// <summary>
        /// 選択されたデータを取得
        /// </summary>
        /// <returns>選択されたデータ</returns>
        public UIEquipListItemData GetSelectedData()
        {
            // Returns null while _selectedIndex is negative, as it is after Open and before any
            // rebuild.
            UIEquipListItemData itemData = null;
            if (_selectedIndex >= 0)
            {
                itemData = _scrollArea.GetData(_selectedIndex);
            }
            return itemData;
        }

        public void ClearSelectedItem()
        {
            // _selectedIndex is left as it is; only the stored identity is cleared. The next
            // rebuild therefore selects the equipped-slot item or the first row instead of the
            // previous item.
            _selectedUniqueItemId = 0;
        }

        /// <summary>
        /// フィルターリストのセット
        /// </summary>
        /// <param name="filterList">フィルターリスト</param>
        public void SetFilterList(SortFilterTypeData[] filterList)
        {
            // Takes effect at the next rebuild, where IsSkipFilter checks each item against this
            // list. SetSortType likewise waits for the next sort.
            _filterList = filterList;
        }

        /// <summary>
        /// フィルターリストの取得
        /// </summary>
        /// <returns></returns>
        public SortFilterTypeData[] GetFilterList()
        {
            return _filterList;
        }

        /// <summary>
        /// ソートタイプのセット
        /// </summary>
        /// <param name="sortType"></param>
        public void SetSortType(ItemSortType sortType)
        {
            this._sortType = sortType;
        }

        /// <summary>
        /// ソートタイプの取得
        /// </summary>
        /// <returns></returns>
        public ItemSortType GetSortType()
        {
            return _sortType;
        }

        /// <summary>
        /// アイテムの更新
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="allIndex"></param>
        public void UpdateItem(int startIndex, int allIndex)
        {
            // startIndex picks the cell and allIndex picks the row. With 10 rows in 3 rows of 4,
            // cells for allIndex 10 and 11 are hidden.
            UIEquipListItem item = _scrollArea.GetItem(startIndex);
            UIEquipListItemData itemData = null;

            if (allIndex >= _scrollArea.GetDataCount())
            {
                item.SetActive(false);
                return;
            }
            else
            {
                item.SetActive(true);
                itemData = _scrollArea.GetData(allIndex);
            }

            // チュートリアル吹き出しの表示    
            if (_context.tutorialContext != null && _context.tutorialContext.GetSequence() == TutorialGuide.SEQUENCE_SELECT_ITEM)
            {
                if (itemData.masterData.id == _pickupId && !itemData.disable)
                {
                    _context.tutorialContext.AttachGuideByTransform(item.GetTransform());
                }
                else if (item.GetItemData() != null && item.GetItemData().masterData.id == _pickupId)
                {
                    _context.tutorialContext.AttachGuideByTransform(null);
                }
            }

            item.SetData(itemData, _context.currentCharacter);                    

        }

        /// <summary>
        /// A press alone does nothing; selection waits for OnPointerUp.
        /// </summary>
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
            
        }

        /// <summary>
        /// selectIndex is overwritten before use whenever the tapped row differs from the current
        /// one.
        /// </summary>
        private void SelectItem(UIEquipListItem item)
        {
            int selectIndex = 0;

            UIEquipListItemData itemData = item.GetItemData();

            // 選択したものと違うなら
            if (_selectedIndex != itemData.allIndex)
            {
                // 選択済みの場合
                if (_selectedIndex >= 0)
                {
                    UIEquipListItemData selectedItemData = _scrollArea.GetData(_selectedIndex);
                    selectedItemData.selected = false;

                    // The previously selected row may be scrolled out of view, so the cell showing
                    // it is found by data reference. If no cell matches, only its data flag is
                    // cleared.
                    for (int i = 0; i < _scrollArea.GetItemCount(); i++)
                    {
                        UIEquipListItem scrollItem = _scrollArea.GetItem(i);
                        if (!scrollItem.IsActive())
                        {
                            continue;
                        }

                        if (scrollItem.GetItemData() == selectedItemData)
                        {
                            scrollItem.SetSelected(false);
                            break;
                        }
                    }
                }

                itemData.selected = true;
                item.SetSelected(true);

                selectIndex = itemData.allIndex;

                _selectedUniqueItemId = itemData.uniqueData.uniqueId;

                if (selectedCallBack != null)
                {
                    // _selectedIndex is updated only after this call, so a callback that reads
                    // GetSelectedData still sees the previous row.
                    selectedCallBack(itemData, selectIndex >= 0);
                }

                _selectedIndex = selectIndex;
            }

            UpdateEquipButton(itemData);
            _detailsButton.SetActive(true);
            _equipButton.SetActive(true);

            SoundManager.PlaySE(SoundManager.SE.SYS_DECIDE);

            if (_context.tutorialContext != null && _context.tutorialContext.GetSequence() == TutorialGuide.SEQUENCE_SELECT_ITEM)
            {
                // In the tutorial's select-item step, only the equip button is re-enabled, and the
                // guide bubble moves onto it.
                _equipButton.SetEnableControlReserve(true);
                _context.tutorialContext.AttachGuideByTransform(_equipButton.GetTransform());
            }
        }

        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            // Finds which active cell the release landed on through GetPushedButton; only the
            // first match is selected.
            for (int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                UIEquipListItem item = _scrollArea.GetItem(i);
                if (!item.IsActive())
                {
                    continue;
                }

                if (item.GetPushedButton(e))
                {
                    SelectItem(item);
                    break;
                }
            }
        }

        public void OnLongPress(PointerEventData e, int viewIndex)
        {
            // Long press is ignored while any tutorial context exists.
            if (_context.tutorialContext != null) return;

            for (int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                UIEquipListItem item = _scrollArea.GetItem(i);
                if (!item.IsActive())
                {
                    continue;
                }

                if (item.GetPushedButton(e))
                {
                    SoundManager.PlaySE(SoundManager.SE.SYS_DECIDE);
                    SelectItem(item);

                    // SelectItem has already updated _selectedIndex, so the details menu opens on
                    // the row just pressed.
                    _detailsMenu.Open(_scrollArea.GetData(_selectedIndex), _context.itemListEquipType, _context.currentCharacter);

                    break;
                }
            }
        }

        /// <summary>
        /// ループアニメーションの更新
        /// </summary>
        /// <param name="t">ループアニメーションの時間</param>
        public void UpdateLoopAnimation(float t)
        {
            _scrollArea.UpdateLoopAnimation(t);
        }

        /// <summary>
        /// ボタンの作成
        /// </summary>
        /// <param name="parent">親のRect位置情報</param>
        /// <param name="uiCreator">UI作成クラス</param>
        /// <param name="commonTex">共通テクスチャ</param>
        /// <returns></returns>
        private LegacyUIRawImageButton CreateButton(RectTransform parent, LegacyUICreator uiCreator, Object commonTex)
        {
            // Shared look for all four buttons; the constructor recolors the equip and details
            // buttons orange afterwards.
            LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);

            button.SetParent(parent);

            button.baseImage.SetImage(commonTex);
            button.baseImage.SetUVPixel(268, 250, 44, 44);
            button.baseImage.SetNinePatchBorder(21, 21, 21, 21);
            button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
            button.SetPriority(ButtonPriority);
            button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);

            return button;
        }

        /// <summary>
        /// メニューアイテムの作成
        /// </summary>
        /// <param name="num">作成数</param>
        /// <param name="uiCreator">UI作成クラス</param>
        private void CreateMenuItems(int num, LegacyUICreator uiCreator)
        {
            // Cell 0 is built from scratch and the other 23 are clones of cell 0's GameObject
            // wrapped through Duplicate. The i < 1 branch guarantees GetItem(0) exists before any
            // clone is made.
            _scrollArea.CreateMenuItems(num);

            RectTransform scrollContentRt = _scrollArea.GetContentRectTransform();
            for (int i = 0; i < num; ++i)
            {
                UIEquipListItem item = null;

                // 本当に作成
                if (i < 1)
                {
                    item = new UIEquipListItem(scrollContentRt, this._uiResourceManager, _context.message);
                    item.CreateObjects(uiCreator);
                }
                // 複製作成
                else
                {
                    GameObject obj = Object.Instantiate(_scrollArea.GetItem(0).gameObject);

                    item = new UIEquipListItem(this._uiResourceManager, _context.message);

                    item.Duplicate(scrollContentRt, obj);
                }
                _scrollArea.AddScrollItem(item);
            }
        }

        /// <summary>
        /// ポジション位置情報の更新
        /// </summary>
        private void LocateObjects()
        {
            // The scroll area is top-anchored and positioned by its center, so half its height is
            // subtracted from the top offset: with tabs and height 475, y = -80 - 237.5 = -317.5.
            // The frame is then centered on the same point.
            if (_tabWindow.GetVisibleTabNum() > 0)
            {
                _scrollArea.SetPosition(0, -80 - _scrollArea.GetScrollAreaSize().y * 0.5f);
            }
            else
            {
                _scrollArea.SetPosition(0, -16 - _scrollArea.GetScrollAreaSize().y * 0.5f);
            }
            

            _baseFrameImage.SetPosition(_scrollArea.GetPosition().x, _scrollArea.GetPosition().y);
        }

        /// <summary>
        /// GetItemData is called on every item with the master data before sorting.
        /// </summary>
        private void Sort(ItemSortType sortType, UniqueItemData[] items)
        {
            if (_itemSort == null)
            {
                _itemSort = new ItemSort();
            }

            for (int i = 0; i < items.Length; ++i)
            {
                items[i].GetItemData(_context.masterDatas);
            }

            _itemSort.SetItemSortType(sortType);
            _itemSort.ExecuteItemSort(items, items.Length);
        }

        private void SortBag(ItemSortType sortType, ItemBag bag)
        {
            if (_itemSort == null)
            {
                _itemSort = new ItemSort();
            }

            _itemSort.SetItemSortType(sortType);

            // Only bag.itemNum entries are cached and sorted; entries past that count are left
            // untouched.
            _itemSort.CacheBySortType(sortType, bag.items, bag.itemNum, _context.masterDatas, bag);

            _itemSort.ExecuteItemSort(bag.items, bag.itemNum);
        }

        /// <summary>
        /// SubEquip lists ignore the slot index. Otherwise the context's slot picks the type, and
        /// all three accessory slots share Accessory. ListType.All is only the initial value: no
        /// branch assigns it, and an unmatched slot keeps the previous type.
        /// </summary>
        private void SetListType(ItemEquipType equipType)
        {
            if (equipType == ItemEquipType.SubEquip)
            {
                _listType = ListType.SubEquip;
            }
            else
            {
                switch ((EquipsIndex)(_context.selectPartsIndex))
                {
                    case EquipsIndex.MainWeapon:
                        _listType = ListType.MainWeapon;
                        break;
                    case EquipsIndex.SubWeapon:
                        _listType = ListType.SubWeapon;
                        break;
                    case EquipsIndex.Top:
                        _listType = ListType.Top;
                        break;
                    case EquipsIndex.Bottom:
                        _listType = ListType.Bottom;
                        break;
                    case EquipsIndex.Head:
                        _listType = ListType.Head;
                        break;
                    case EquipsIndex.Accessory1:
                    case EquipsIndex.Accessory2:
                    case EquipsIndex.Accessory3:
                        _listType = ListType.Accessory;
                        break;
                }
            }
            return;
        }

        private void UpdateEquipButton(UIEquipListItemData itemData)
        {
            // My means the item sits in the very slot being edited, so the button offers to remove
            // it; any other state offers to equip.
            if (itemData.equipType == UIEquipListItemData.EquipType.My)
            {
                _equipButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMessage.Uni.UNEQUIPMENT));
            }
            else
            {
                _equipButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMessage.Uni.EQUIPMENT));
            }
        }

        private void UpdateItemListEmpty()
        {
            _scrollArea.ClearData();

            int row = (_scrollArea.GetDataCount() + ScrollColumn - 1) / ScrollColumn;
            _scrollArea.InitList(ScrollColumn, row, _scrollArea.GetDataCount());

            _scrollArea.ShowEmptyText(_context.message.statusMenuMessage.GetMessage(StatusMenuMessage.Uni.EMPTY_MESSSAGE_LISTBOX), _uiCreator);

            _detailsButton.SetActive(false);
            _equipButton.SetActive(false);
        }

        private void UpdateItemList(UniqueItemData[] items, int itemNum, bool prevScrollPos)
        {
            // Taken before any row is built, because GetEquipCharacterType and the fallback
            // selection below compare against it.
            _selectedEquipIndex = _context.selectPartsIndex;

            SetListType(_context.itemListEquipType);

            
            // リストの更新
            _scrollArea.ClearData();
            
            ItemEquipType itemEquipType;
            int equipIndex;

            bool duplicateSelect = false;
            UIEquipListItemData duplicateSelectItemData = null;
            // チュートリアル対象アイテム一覧でピックアップしたかどうか
            bool pickFlag = false;
            int currentEquipIndex = 0;
            int pickupIndex = 0;

            // In empty mode nothing is added, so the code below reports no selection and hides
            // both buttons.
            if (!_isEmptyList)
            {
                for (int i = 0; i < itemNum; i++)
                {
                    UniqueItemData uniqueItemData = items[i];

                    ItemData itemData = uniqueItemData.GetItemData(_context.masterDatas);

                    // Items that should not show in the bag are dropped before category and filter
                    // checks, and they get no allIndex.
                    if (!itemData.IsShownInItemBag())
                    {
                        continue;
                    }

                    bool checkAvatarWeapon = false;
                    bool checkMainWeaponEquipped = false;
                    // IsSkipByCategory also reports which equip-state checks below apply to this
                    // item.
                    if (IsSkipByCategory(itemData, out checkAvatarWeapon, out checkMainWeaponEquipped))
                    {
                        continue;
                    }

                    if (LegacyUISortFilterItem.IsSkipFilter(itemData, _filterList))
                    {
                        continue;
                    }

                    // Returns the id of the character wearing the item, along with where it is
                    // worn; GetEquipCharacterType treats 0 as not equipped.
                    int equipCharacterId = _saveData.GetEquipCharacterId(uniqueItemData.uniqueId, out itemEquipType, out equipIndex);

                    // In avatar weapon lists, items the current character wears as normal
                    // equipment are hidden.
                    if (checkAvatarWeapon && equipCharacterId == _context.currentCharacter.NetworkId && itemEquipType == ItemEquipType.Equip) continue;
                    // For dual-weapon sub-weapon lists, the current character's equipped main
                    // weapon is hidden so it cannot fill both slots.
                    if (checkMainWeaponEquipped && equipCharacterId == _context.currentCharacter.NetworkId && itemEquipType == ItemEquipType.Equip && equipIndex == (int)EquipsIndex.MainWeapon) continue;

                    // allIndex is the row count before adding, which makes it this row's position:
                    // the first kept item is 0, the next 1, and so on.
                    UIEquipListItemData scrollItemData = new UIEquipListItemData(_scrollArea.GetDataCount(), uniqueItemData, itemData);
                    scrollItemData.itemIconType = LegacyUIUtil.GetItemIcon(itemData, _context.masterDatas);

                    // アイテム装備タイプの格納
                    scrollItemData.itemEquipType = itemEquipType;

                    // 装備プレイヤータイプの取得
                    scrollItemData.equipPlayer = GetEquipPlayerType(equipCharacterId, itemEquipType);

                    // 装備キャラクタータイプの取得
                    scrollItemData.equipType = GetEquipCharacterType(equipCharacterId, itemEquipType, equipIndex);

                    // 先頭に持ってくる用
                    if (scrollItemData.equipType == UIEquipListItemData.EquipType.My)
                    {
                        // Holds the last My row, which the final scroll brings into view; it stays
                        // 0 when no row is My.
                        currentEquipIndex = _scrollArea.GetDataCount();
                    }

                    // 選択アイテムと同じであれば
                    if (_selectedUniqueItemId > 0)
                    {
                        if (_selectedUniqueItemId == scrollItemData.uniqueData.uniqueId)
                        {
                            scrollItemData.selected = true;
                            duplicateSelect = true;
                            duplicateSelectItemData = scrollItemData;

                            _selectedIndex = scrollItemData.allIndex;
                            _selectedUniqueItemId = scrollItemData.uniqueData.uniqueId;
                        }
                    }
                    else if (equipCharacterId == _context.currentCharacter.NetworkId && itemEquipType == _context.itemListEquipType && equipIndex == _selectedEquipIndex)
                    {
                        duplicateSelectItemData = scrollItemData;
                        duplicateSelect = true;
                    }

                    // Only the first row whose master id equals _pickupId stays enabled; every
                    // other row is disabled, including more copies of the same item.
                    if (_pickupId != 0)
                    {
                        if (!pickFlag && scrollItemData.masterData.id == _pickupId)
                        {
                            scrollItemData.disable = false;
                            pickupIndex = scrollItemData.allIndex;
                            pickFlag = true;
                        }
                        else
                        {
                            scrollItemData.disable = true;
                        }
                    }
                    else
                    {
                        scrollItemData.disable = false;
                    }

                    _scrollArea.AddData(scrollItemData);
                }
            }            

            // With no match, the first row is selected; with no rows, the selection stays null.
            if (!duplicateSelect && _scrollArea.GetDataCount() > 0)
            {
                duplicateSelectItemData = _scrollArea.GetData(0);
            }

            // 選択状態の更新
            if (duplicateSelectItemData != null)
            {
                // Stored identity and index are refreshed from the chosen row, so a later rebuild
                // can find it again.
                duplicateSelectItemData.selected = true;
                _selectedIndex = duplicateSelectItemData.allIndex;
                _selectedUniqueItemId = duplicateSelectItemData.uniqueData.uniqueId;

                if (selectedCallBack != null)
                {
                    selectedCallBack(duplicateSelectItemData, true);
                }
            }
            else
            {
                if (selectedCallBack != null)
                {
                    selectedCallBack(null, false);
                }
            }

            // Rows = ceiling of count / 4; for 0 items this gives 0 rows.
            int row = (_scrollArea.GetDataCount() + ScrollColumn - 1) / ScrollColumn;
            _scrollArea.InitList(ScrollColumn, row, _scrollArea.GetDataCount());

            // Both buttons hide when the list is empty; otherwise the equip button text follows
            // the chosen row.
            if (_scrollArea.GetDataCount() == 0)
            {
                _detailsButton.SetActive(false);
                _equipButton.SetActive(false);
            }
            else if (duplicateSelectItemData != null)
            {
                UpdateEquipButton(duplicateSelectItemData);
                _detailsButton.SetActive(true);
                _equipButton.SetActive(true);
            }

            // チュートリアルなら対象アイテムを見えるように位置調整
            if (_context.tutorialContext != null && _context.tutorialContext.GetSequence() == TutorialGuide.SEQUENCE_SELECT_ITEM)
            {
                _scrollArea.SetScrollPosition(0, (pickupIndex / ScrollColumn) * 125);
                _context.tutorialContext.TransitionSelectItem();
            }
            else if (prevScrollPos)
            {
                _scrollArea.SetPrevScrollPosition();
            }
            else
            {
                // Scrolls to the row holding the slot's current item: currentEquipIndex 6 gives
                // row 1 and offset 125. With nothing equipped, the view starts at the top.
                _scrollArea.SetScrollPosition(0, (currentEquipIndex / ScrollColumn) * 125);
            }
        }

        /// <summary>
        /// Returns true to hide the item. The out flags ask UpdateItemList to run the equip-state
        /// checks that need the wearer id, which is not known here.
        /// </summary>
        private bool IsSkipByCategory(ItemData itemData, out bool checkAvatarWeapon, out bool checkMainEquipped)
        {
            ItemEquipType equipType = _context.itemListEquipType;
            checkAvatarWeapon = false;
            checkMainEquipped = false;

            if (_listType == ListType.All)
            {
                return false;
            }
            else if (_listType == ListType.MainWeapon)
            {
                // For avatar main weapons, the item must be an avatar item in the same category as
                // the character's equipped main weapon. With no main weapon equipped, every item
                // is hidden.
                if (equipType == ItemEquipType.Avatar)
                {
                    if (!itemData.IsAvatar())
                    {
                        return true;
                    }

                    CharacterStatus characterStatus = _saveData.GetCharacterStatus(_context.currentCharacter.NetworkId);

                    UniqueItemData main = characterStatus.equipData.GetItemUniqueData(EquipsIndex.MainWeapon, _inventory.bag);

                    if (main == null) return true;

                    ItemData mainItemData = main.GetItemData(_context.masterDatas);

                    if (mainItemData.itemCategory != itemData.itemCategory)
                    {
                        return true;
                    }

                    checkAvatarWeapon = true;
                }

                // Whichever equip type is active, the item must still report MainWeapon as its
                // slot.
                if (itemData.GetEquipIndex() != EquipsIndex.MainWeapon)
                {
                    return true;
                }
            }
            else if (_listType == ListType.SubWeapon)
            {
                if (equipType == ItemEquipType.Avatar)
                {
                    if (!itemData.IsAvatar())
                    {
                        return true;
                    }

                    CharacterStatus characterStatus = _saveData.GetCharacterStatus(_context.currentCharacter.NetworkId);

                    // Same rule as the main weapon, but the category comes from the character's
                    // equipped sub weapon.
                    UniqueItemData main = characterStatus.equipData.GetItemUniqueData(EquipsIndex.SubWeapon, _inventory.bag);

                    if (main == null) return true;

                    ItemData mainItemData = main.GetItemData(_context.masterDatas);
                    if (mainItemData.itemCategory != itemData.itemCategory)
                    {
                        return true;
                    }

                    checkAvatarWeapon = true;
                }

                // With the dual-weapon passive, real sub weapons always pass. Other items pass
                // only when the complex weapon family accepts the main weapon's category together
                // with theirs; with no main weapon equipped the category checked is None.
                if (_context.currentCharacterStatus.HasDualWeaponPassive())
                {
                    ItemCategory mainWeaponCategory = ItemCategory.None;
                    ItemData mainWeaponData = _context.currentCharacterStatus.equipData.GetItemData(EquipsIndex.MainWeapon, _inventory.bag, _context.currentCharacterData.inventory, _context.masterDatas);
                    if (mainWeaponData != null)
                    {
                        mainWeaponCategory = mainWeaponData.itemCategory;
                    }

                    if ((itemData.GetEquipIndex() != EquipsIndex.SubWeapon && _context.masterDatas.masterComplexWeaponFamilyData.IsValid(mainWeaponCategory, itemData.itemCategory) == false))
                    {
                        return true;
                    }

                    checkMainEquipped = true;
                }
                else if (itemData.GetEquipIndex() != EquipsIndex.SubWeapon)
                {
                    return true;
                }

            }
            else if (_listType == ListType.Head)
            {
                // Head, top, bottom and accessory lists share one pattern: in avatar mode the item
                // must be an avatar item, then its slot must match.
                if (equipType == ItemEquipType.Avatar)
                {
                    if (!itemData.IsAvatar())
                    {
                        return true;
                    }
                }

                if (itemData.GetEquipIndex() != EquipsIndex.Head)
                {
                    return true;
                }
            }
            else if (_listType == ListType.Top)
            {
                if (equipType == ItemEquipType.Avatar)
                {
                    if (!itemData.IsAvatar())
                    {
                        return true;
                    }
                }

                if (itemData.GetEquipIndex() != EquipsIndex.Top)
                {
                    return true;
                }
            }
            else if (_listType == ListType.Bottom)
            {
                if (equipType == ItemEquipType.Avatar)
                {
                    if (!itemData.IsAvatar())
                    {
                        return true;
                    }
                }

                if (itemData.GetEquipIndex() != EquipsIndex.Bottom)
                {
                    return true;
                }
            }
            else if (_listType == ListType.Accessory)
            {
                if (equipType == ItemEquipType.Avatar)
                {
                    if (!itemData.IsAvatar())
                    {
                        return true;
                    }
                }

                // All three accessory slots map to Accessory, and items are matched against
                // Accessory1 in each case.
                if (itemData.GetEquipIndex() != EquipsIndex.Accessory1)
                {
                    return true;
                }
            }
            else if (_listType == ListType.SubEquip)
            {
                // Sub-equip lists only require IsSubEquip, with no avatar check.
                if (!itemData.IsSubEquip())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tags who wears the item and how. The player is checked first and the partner second, so
        /// an id matching both gets the partner tag. An unsupported equip type leaves None.
        /// </summary>
        private UIEquipListItemData.EquipPlayerType GetEquipPlayerType(int equipCharacterId, ItemEquipType itemEquipType)
        {
            UIEquipListItemData.EquipPlayerType equipType = UIEquipListItemData.EquipPlayerType.None;

            int id1 = _saveData.GetPlayer().id;

            int id2 = 0;
            if (_saveData.GetPartner() != null)
            {
                id2 = _saveData.GetPartner().id;
            }

            if (id1 == equipCharacterId)
            {
                switch (itemEquipType)
                {
                    case ItemEquipType.Equip:
                        equipType = UIEquipListItemData.EquipPlayerType.PlayerMain;
                        break;
                    case ItemEquipType.Avatar:
                        equipType = UIEquipListItemData.EquipPlayerType.PlayerAva;
                        break;
                    case ItemEquipType.SubEquip:
                        equipType = UIEquipListItemData.EquipPlayerType.PlayerSub;
                        break;
                }
            }

            // id2 stays 0 without a partner, and the id2 != 0 test keeps an unequipped item
            // (wearer id 0) from matching.
            if (id2 != 0 && id2 == equipCharacterId)
            {
                switch (itemEquipType)
                {
                    case ItemEquipType.Equip:
                        equipType = UIEquipListItemData.EquipPlayerType.YomeMain;
                        break;
                    case ItemEquipType.Avatar:
                        equipType = UIEquipListItemData.EquipPlayerType.YomeAva;
                        break;
                    case ItemEquipType.SubEquip:
                        equipType = UIEquipListItemData.EquipPlayerType.YomeSub;
                        break;
                }
            }

            return equipType;
        }

        /// <summary>
        /// My means worn by the current character in the slot being edited, with the same equip
        /// type as the list. Any other way the current character wears it gives Other, as does a
        /// nonzero wearer that is not the current character. Example: an Equip list for the main
        /// slot marks the character's worn sub weapon as Other.
        /// </summary>
        private UIEquipListItemData.EquipType GetEquipCharacterType(int equipCharacterId, ItemEquipType equipType, int equipIndex)
        {
            ItemEquipType itemEquipType = _context.itemListEquipType;
            UIEquipListItemData.EquipType playerType = UIEquipListItemData.EquipType.None;

            if (_context.currentCharacter.NetworkId == equipCharacterId)
            {
                if (itemEquipType == ItemEquipType.Equip)
                {
                    if (equipType == ItemEquipType.Equip && equipIndex == _selectedEquipIndex)
                    {
                        playerType = UIEquipListItemData.EquipType.My;
                    }
                    else
                    {
                        playerType = UIEquipListItemData.EquipType.Other;
                    }
                }
                else if (itemEquipType == ItemEquipType.Avatar)
                {
                    if (equipType == ItemEquipType.Avatar && equipIndex == _selectedEquipIndex)
                    {
                        playerType = UIEquipListItemData.EquipType.My;
                    }
                    else
                    {
                        playerType = UIEquipListItemData.EquipType.Other;
                    }
                }
                else if (itemEquipType == ItemEquipType.SubEquip)
                {
                    if (equipType == ItemEquipType.SubEquip && equipIndex == _selectedEquipIndex)
                    {
                        playerType = UIEquipListItemData.EquipType.My;
                    }
                    else
                    {
                        playerType = UIEquipListItemData.EquipType.Other;
                    }
                }
            }
            else if (equipCharacterId != 0)
            {
                playerType = UIEquipListItemData.EquipType.Other;
            }

            return playerType;
        }
    }
}
