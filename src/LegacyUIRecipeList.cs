/*
 * Builds a recipe list panel that slides in from the left: a menu window with filter and sort
 * buttons above a vertical scroll list, where five reused recipe buttons display a longer list of
 * UIRecipeListData rows. UpdateList turns recipe ids into rows, ranks each by how much of its
 * material the inventory holds, drops rows the active filter rejects, sorts, and rebuilds the
 * view. The scroll list calls UpdateItem to bind a row to a recycled button, and this class is
 * registered as its table view listener for clicks. Selected and enabled state lives in the rows,
 * and _selectedIndex holds the allIndex of the selected row. Update must run every frame to poll
 * the buttons.
 */
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    public class LegacyUIRecipeList : IUIAnimationLoop, LegacyUITableViewListener
    {
        public const int Width = 552;
        public const int Height = 636;
        public const int ScrollAreaWidth = 512;
        public const int ScrollAreaHeight = 512;
        /// <summary>
        /// Data rows (GetData / GetDataCount) and the small pool of button objects (GetItem /
        /// GetItemCount) are indexed separately; only buttons that are active currently show a row.
        /// </summary>
        private LegacyUIListBase<UIRecipeListData, LegacyUIRecipeButton> _scrollArea;
        private LegacyUIAnimationObjectNew _animObject;
        private LegacyUIMenuWindow _window;
        private FieldMessageResource _message;
        private MasterDatas _masterDatas;
        private SaveData _saveData;
        private LegacyUICreator _uiCreator;
        /// <summary>
        /// allIndex of the selected data row, or -1 when nothing is selected; UpdateList resets it
        /// because the rows are rebuilt.
        /// </summary>
        private int _selectedIndex = -1;
        public OnPointerUpSelectedCallBack pointerUpSelectedCallBack;
        public OnPointerUpDeselectionCallBack pointerUpDeselectionCallBack;
        public OnPointerUpHelpCallBack pointerUpHelpCallBack;
        /// <summary>
        /// The value SetEnableControl(true) really applies; it starts false, so enabling has no
        /// effect until SetReserveEnable(true) has been called.
        /// </summary>
        private bool _reserveEnable;
        // フィルター用
        public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;
        public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;
        // ソート用
        private RecipeSortType _sortType;

        // フィルター用
        private SortFilterTypeData[] _filterList = new SortFilterTypeData[] { };

        public enum ListType
        {
            All = 0,
            Max = 1
        }

        private const int ButtonIndexFilter = 0;
        private const int ButtonIndexSort = 1;
        private const int ButtonIndexMax = 2;

        /// <summary>
        /// Shared by every recipe button created below and released in one step by deleteAll in
        /// Destroy.
        /// </summary>
        private UIResourceManager _uiResourceManager = new UIResourceManager(10);

        public LegacyUIRecipeList(
            UICanvas uiCanvas, 
            FieldMessageResource message, 
            MasterDatas masterDatas, 
            SaveData saveData,
            LegacyUICreator uiCreator)
        {
            _message = message;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _uiCreator = uiCreator;
            // The animation object's transform is the parent of the window and the scroll area, so
            // opening, closing or moving it carries both along.
            _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "RecipeList");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animObject.SetAnchor(RectTransformAnchor.TopLeft);
            _animObject.SetActive(false);
            _animObject.SetLoopObject(this);
            
            RectTransform parent = _animObject.GetTransform();
            _window = new LegacyUIMenuWindow(parent, uiCreator);
            _scrollArea = new LegacyUIListBase<UIRecipeListData, LegacyUIRecipeButton>(parent, "ScrollArea");
            // The same 136 is the per-row scroll step in SetScrollPositionAndEnabledByRecipeId (j
            // * 136), so the two values must change together.
            _scrollArea.CreateScrollAreaObject(
                LegacyUIScrollbar.ScrollDirection.Vertical, 
                ScrollAreaWidth, 
                136, 
                ScrollAreaWidth, 
                ScrollAreaHeight, 
                this,
                uiCreator);
            // With reuse on, only the five buttons made below exist, and this callback rebinds
            // them to whichever rows are scrolled into view.
            _scrollArea.updateItemCallBack = this.UpdateItem;
			_scrollArea.SetReuse (true);
            CreateMenuItems (5, uiCreator);

            CreateButtons();
            
            // Height here is the full 636, so SetSize gives the scroll area its full 512 height.
            SetSize(Width, Height);
            LocateObjects ();
        }

        /// <summary>
        /// Only the first button is built from scratch. The others are Instantiate clones of its
        /// GameObject, rebound by Duplicate. GetItem(0) is only valid at i == 1 because
        /// AddScrollItem ran at the end of the first pass, so that order must be kept.
        /// </summary>
        private void CreateMenuItems(int num, LegacyUICreator uiCreator)
        {
            _scrollArea.CreateMenuItems(num);
            RectTransform parent = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; ++i) {
				LegacyUIRecipeButton menu;
				if (i < 1) {
					menu = new LegacyUIRecipeButton(parent, _uiResourceManager);
					menu.CreateObjects (uiCreator);
				} else {
					GameObject obj = GameObject.Instantiate (_scrollArea.GetItem (0).gameObject);
                    menu = new LegacyUIRecipeButton( _uiResourceManager);
					menu.Duplicate (parent, obj); 
					
				}
				_scrollArea.AddScrollItem (menu);
			}
        }

        /// <summary>
        /// The two buttons are each 152 wide, at x 8 and 168, which leaves an 8-unit gap between
        /// them.
        /// </summary>
        private void CreateButtons()
        {
            _window.CreateButtons(ButtonIndexMax);
            _window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 152.0f);
            _window.SetButtonPosition(ButtonIndexFilter, 8.0f);
            _window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
            _window.SetButtonSize(ButtonIndexSort, 152.0f);
            _window.SetButtonPosition(ButtonIndexSort, 168.0f);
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
            _uiResourceManager.deleteAll();
        }
        
        /// <summary>
        /// Runs every frame. Active buttons are updated first. The filter button is checked before
        /// the sort button, and each branch returns, so at most one callback fires per frame.
        /// </summary>
        public void Update()
        {
            _scrollArea.Update();
            for (int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                LegacyUIRecipeButton b = _scrollArea.GetItem(i);
                if (b.IsActive())
                {
                    b.Update();
                }
            }
            if (_window.GetButton(ButtonIndexFilter).GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                // フィルターを押したとき
                if (pointerUpFilterButtonCallBack != null)
                {
                    pointerUpFilterButtonCallBack();
                }
                return;
            }
            if (_window.GetButton(ButtonIndexSort).GetPushedFlag())
            {
				SoundManager.PlaySE(1004);
                // ソートを押したとき
                if (pointerUpSortButtonCallBack != null)
                {
                    pointerUpSortButtonCallBack();
                }
                return;
            }
        }
        
        /// <summary>
        /// The scroll area shrinks by as much as the window is shorter than Height: for height 600
        /// it gets 512 - (636 - 600) = 476.
        /// </summary>
        public void SetSize(float width, float height)
        {
            _animObject.SetSize(width, height);
            _window.SetSize(width, height);
            _scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, ScrollAreaHeight - (Height - height));
        }
        
        public Vector2 GetSize()
        {
            return _animObject.GetSize();
        }
        
        public void SetPosition(float x, float y)
        {
            _animObject.SetPosition(x, y);
			LocateObjects ();
        }

        private void LocateObjects()
        {
        }

        public void SetPrevScrollPosition()
        {
            _scrollArea.SetPrevScrollPosition();
        }
        
        public void SetActive(bool b)
        {
            _animObject.SetActive(b);
        }
        
        public bool IsActive()
        {
            return _animObject.IsActive();
        }
        
        public bool IsAnimation()
        {
            return _animObject.IsAnimation();
        }
        
        /// <summary>
        /// Only true is replaced by _reserveEnable; false always disables. Buttons whose GameObject
        /// is inactive keep their state and pick up the row's enabled flag when UpdateItem rebinds
        /// them.
        /// </summary>
        public void SetEnableControl(bool b)
        {
            if (b)
            {
                b = _reserveEnable;
            }
            _scrollArea.SetEnableControl(b);
            _scrollArea.SetScrollAreaEnabled(b);
            for (int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                if (_scrollArea.GetItem(i).gameObject.activeSelf)
                {
                    _scrollArea.GetItem(i).SetEnabled(b);
                }
            }
        }
        
        public void SetReserveEnable(bool b)
        {
            _reserveEnable = b;
        }
        
        public int GetButtonCount()
        {
            return _scrollArea.GetItemCount();
        }
        
        public LegacyUIRecipeButton GetButton(int index)
        {
            return _scrollArea.GetItem(index);
        }
        
        /// <summary>
        /// Enables only the rows and visible buttons for recipeId and disables all others. Rows
        /// must be updated as well as buttons, because recycled buttons restore enabled from the
        /// row. If several rows match, the last one's scroll offset wins. If none match, everything
        /// is disabled and the scroll position stays.
        /// </summary>
        public void SetScrollPositionAndEnabledByRecipeId(int recipeId)
        {
            _scrollArea.SetEnableControl(true);
            _scrollArea.SetScrollAreaEnabled(true);
            for (int j = 0; j < _scrollArea.GetDataCount(); j++)
            {
                UIRecipeListData data = _scrollArea.GetData(j);
                if (data.recipeId == recipeId)
                {
                    data.enabled = true;
                    _scrollArea.SetScrollPosition(0.0f, j * 136);
                }
                else
                {
                    data.enabled = false;
                }
            }
            for (int k = 0; k < _scrollArea.GetItemCount(); k++)
            {
                LegacyUIRecipeButton b = _scrollArea.GetItem(k);
                if (b.IsActive() == false)
                {
                    continue;
                }
                if (b.recipeData.recipeId == recipeId)
                {
                    b.SetEnabled(true);
                }
                else
                {
                    b.SetEnabled(false);
                }
            }
        }
        
        /// <summary>
        /// Sets every row and every pooled button, active or not, so rebinding later shows the same
        /// state.
        /// </summary>
        public void SetAllItemEnabled(bool b)
        {
            for (int j = 0; j < _scrollArea.GetDataCount(); j++)
            {
                _scrollArea.GetData(j).enabled = b;
            }
            for (int k = 0; k < _scrollArea.GetItemCount(); k++)
            {
                _scrollArea.GetItem(k).SetEnabled(b);
            }
        }
        
        /// <summary>
        /// Rebuilds the rows from recipeDatas in order. Material id 0 marks an empty slot and is
        /// not counted. For 3 materials where two are held in full and one is absent: have 2,
        /// enough 2, need 3, so OneMissing. If all three are held but one falls short: have 3,
        /// enough 2, so HaveAllMaterialAndNotEnough. A recipe with no nonzero materials gives 0 ==
        /// 0, so HaveAllMaterial.
        /// </summary>
        public void UpdateList(int[] recipeDatas, Inventory inventory, ItemBag.CheckExistCountCallback func)
        {
            _scrollArea.ClearData();
            _selectedIndex = -1;
            for (int j = 0; j < recipeDatas.Length; j++)
            {
                int recipeId = recipeDatas[j];
                RecipeData rd = _masterDatas.masterRecipeData.GetById(recipeId);
                int haveMaterialKind = 0;
                int haveMaterialAndEnoughKind = 0;
                int needMaterialKind = 0;
                for (int m = 0; m < rd.materialItemIds.Length; m++)
                {
                    int itemId = rd.materialItemIds[m];
                    if (itemId == 0)
                    {
                        continue;
                    }
                    int num = inventory.bag.CheckExistCountByMstId(itemId, func);
                    if (num > 0)
                    {
                        haveMaterialKind++;
                        if (num >= rd.materialItemNums[m])
                        {
                            haveMaterialAndEnoughKind++;
                        }
                    }
                    needMaterialKind++;
                }
                UIRecipeListData.DisplayType displayType;
                if (haveMaterialAndEnoughKind == needMaterialKind)
                {
                    displayType = UIRecipeListData.DisplayType.HaveAllMaterial;
                }
                else if (haveMaterialKind == needMaterialKind)
                {
                    displayType = UIRecipeListData.DisplayType.HaveAllMaterialAndNotEnough;
                }
                else if (haveMaterialKind == needMaterialKind - 1)
                {
                    displayType = UIRecipeListData.DisplayType.OneMissing;
                }
                else
                {
                    displayType = UIRecipeListData.DisplayType.Normal;
                }
                ItemData item = _masterDatas.masterItemData.GetById(rd.finishedItemId);
                // The filter runs only when the filter list is non-empty. A skipped recipe leaves
                // a gap in obtainedTime, since that value still comes from j.
                if (_filterList.Length > 0 && LegacyUISortFilterRecipe.IsSkipFilter(displayType, item, _filterList))
                {
                    continue;
                }
                UIRecipeListData data = new UIRecipeListData(recipeId, rd, item);

                // allIndex and obtainedTime both start as the position in recipeDatas, so the
                // obtained-time sorts follow the caller's input order; Sort later rewrites
                // allIndex.
                data.allIndex = j;
                data.enabled = true;
                data.displayType = displayType;
                data.obtainedTime = j;
                data.itemIconType = LegacyUIUtil.GetItemIcon(item, _masterDatas);
                _scrollArea.AddData(data);
            }
            // Sort must run before InitList so the view is built in final order, with allIndex
            // equal to each row's position.
            Sort();
            InitList();
            _window.SetTitle(string.Empty);
            // The count shows the rows that survived the filter, not the length of recipeDatas.
            _window.SetCount(_scrollArea.GetDataCount().ToString());
        }
        
        public void InitList()
        {
            _scrollArea.InitList();
            _scrollArea.ShowEmptyText(_message.itemSynthesisMenuMessage.GetMessage(1101), _uiCreator);
        }
        
        /// <summary>
        /// Does nothing if any row is already selected. Otherwise it selects the visible button
        /// showing recipeId, or else the first active button. A matching row that is scrolled out
        /// of view is not found, so the first visible one is chosen instead.
        /// </summary>
        public void SelectRecipe(int recipeId)
        {
            for (int i = 0; i < _scrollArea.GetDataCount(); i++)
            {
                UIRecipeListData data = _scrollArea.GetData(i);
                if (data.selected)
                {
                    return;
                }
            }
            for (int j = 0; j < _scrollArea.GetItemCount(); j++)
            {
                LegacyUIRecipeButton b = _scrollArea.GetItem(j);
                if (b.IsActive() == false)
                {
                    continue;
                }
                if (b.recipeData.recipeId == recipeId)
                {
                    SelectItem(b);
                    return;
                }
            }
            for (int k = 0; k < _scrollArea.GetItemCount(); k++)
            {
                if (_scrollArea.GetItem(k).IsActive())
                {
                    SelectItem(_scrollArea.GetItem(k));
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the new row and button selected and fires the selected callback. If a different
        /// row was selected before, its flag is cleared; if that row is on a visible button, the
        /// button is unselected and the deselection callback fires with the newly selected row and
        /// index &gt;= 0. GetData(_selectedIndex) works because Sort keeps allIndex equal to each
        /// row's position.
        /// </summary>
        private void SelectItem(LegacyUIRecipeButton button)
        {
            int index = 0;
            button.recipeData.selected = true;
            button.SetSelected(true);
            index = button.recipeData.allIndex;
            if (pointerUpSelectedCallBack != null)
            {
                pointerUpSelectedCallBack(button.recipeData);
            }
            if (_selectedIndex != button.recipeData.allIndex && _selectedIndex >= 0)
            {
                UIRecipeListData data = _scrollArea.GetData(_selectedIndex);
                data.selected = false;
                for (int i = 0; i < _scrollArea.GetItemCount(); i++)
                {
                    if (_scrollArea.GetItem(i).IsActive() == false)
                    {
                        continue;
                    }
                    if (_scrollArea.GetItem(i).recipeData == data)
                    {
                        _scrollArea.GetItem(i).SetSelected(false);
                        if (pointerUpDeselectionCallBack != null)
                        {
                            pointerUpDeselectionCallBack(button.recipeData, index >= 0);
                        }
                        break;
                    }
                }
            }
            _selectedIndex = index;
        }
        
        /// <summary>
        /// startIndex picks the pooled button and allIndex the data row. Selected and enabled are
        /// restored from the row, which is why every state change is also written to the rows.
        /// </summary>
        public void UpdateItem(int startIndex, int allIndex)
        {
            LegacyUIRecipeButton b = _scrollArea.GetItem(startIndex);
            UIRecipeListData data = _scrollArea.GetData(allIndex);
            b.SetRecipeData(data, _masterDatas, _saveData);
            b.SetSelected(data.selected);
            b.SetEnabled(data.enabled);
        }
        
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }
        
        /// <summary>
        /// The first active button that reports a hit handles the click and stops the loop: Base
        /// plays the sound and selects it, and Help calls the help callback if one is set. A Help
        /// hit still ends the loop when no help callback is set.
        /// </summary>
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            for (int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                LegacyUIRecipeButton item = _scrollArea.GetItem(i);
                LegacyUIRecipeButton.PushedButtonType type = item.GetPushedButtonType(e);
                if (!item.gameObject.activeSelf)
                {
                    continue;
                }
                if (type != LegacyUIRecipeButton.PushedButtonType.Nothing)
                {
                    if (type == LegacyUIRecipeButton.PushedButtonType.Base)
                    {
                        SoundManager.PlaySE(1004);
                        SelectItem(item);
                    }
                    else if (type == LegacyUIRecipeButton.PushedButtonType.Help &&
                             pointerUpHelpCallBack != null)
                    {
                        pointerUpHelpCallBack(item.recipeData);
                    }
                    break;
                }
            }
        }
        // フィルター用
        public void SetFilterList(SortFilterTypeData[] filterList)
        {
            _filterList = filterList;
        }

        public SortFilterTypeData[] GetFilterList()
        {
            return _filterList;
        }

        public void SetSortType(RecipeSortType sortType)
        {
            _sortType = sortType;
        }

        public RecipeSortType GetSortType()
        {
            return _sortType;
        }

        /// <summary>
        /// A sort type with no case leaves the order as it is. The loop that follows renumbers
        /// allIndex to the new positions, which SelectItem and UpdateItem depend on.
        /// </summary>
        private void Sort()
        {
            switch (GetSortType())
            {
                case RecipeSortType.IdAsc:
                    // レシピID [昇順]
                    _scrollArea.SortData(UIRecipeListSort.CompareByRecipeIdAsc);
                    break;
                case RecipeSortType.IdDesc:
                    // レシピID [降順]
                    _scrollArea.SortData(UIRecipeListSort.CompareByRecipeIdDesc);
                    break;
                case RecipeSortType.ObtainedTimeAsc:
                    // 入手順 [昇順]
                    _scrollArea.SortData(UIRecipeListSort.CompareByObtainedTimeAsc);
                    break;
                case RecipeSortType.ObtainedTimeDesc:
                    // 入手順 [降順]
                    _scrollArea.SortData(UIRecipeListSort.CompareByObtainedTimeDesc);
                    break;
            }
            for (int i = 0; i < _scrollArea.GetDataCount(); i++)
            {
                UIRecipeListData data = _scrollArea.GetData(i);
                data.allIndex = i;
            }
        }


        /// <summary>
        /// Enabling here also goes through _reserveEnable, so the list only becomes interactive if
        /// SetReserveEnable(true) came first.
        /// </summary>
        public void StartOpenAnimation()
        {
            _animObject.StartOpenAnimation();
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
        


        public delegate void OnPointerUpSelectedCallBack(UIRecipeListData itemData);

        /// <summary>
        /// The first argument is the newly selected row, as passed by SelectItem.
        /// </summary>
        public delegate void OnPointerUpDeselectionCallBack(UIRecipeListData itemData, bool selected);

        public delegate void OnPointerUpHelpCallBack(UIRecipeListData data);
        // フィルター用
        public delegate void OnPointerUpSortButtonCallBack();
    }
}
