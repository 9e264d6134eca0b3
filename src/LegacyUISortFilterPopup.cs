/*
 * A popup that shows sort or filter options as a grid of buttons in a scrolling list inside a
 * yes/no window, over a darkening backdrop. The caller first calls InitSortFilter, then the
 * AddSortFilter overloads (each one computes the button's grid position), then CreateList or
 * UpdateItemList to size the content and build the list. The list calls UpdateItem to bind each
 * data row to one of a small pool of reused buttons. In Sort mode a single _selectedIndex is the
 * selection; in Filter mode _selectedTypeDataList holds a set of types that taps toggle.
 * UpdateItemList saves a snapshot of the selection, which RestoreSelectedIndex brings back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
    public class LegacyUISortFilterPopup :IUIAnimationOpen, IUIAnimationClose, IUIAnimationLoop, LegacyUITableViewListener
    {
        public const int Width = 688;
        public const int Height = 352;
        public const int ScrollAreaWidth = 576;
        public const int ScrollAreaHeightSort = 185;
        public const int ScrollAreaHeightFilter = 210;
        
        private const int ColumnMax = 3;
        /// <summary>
        /// Extra vertical gap added when a row is forced to start a new line, on top of the normal
        /// 72-unit row step.
        /// </summary>
        private const int NewLineOffset = 20;
        
        private RectTransform _rectTransform = null;
        private LegacyUIPopupWindow _window = null;
        private LegacyUIRawImage _back = null;
        
        /// <summary>
        /// Holds the option data rows, indexed by allIndex, and separately the pooled view buttons;
        /// GetData and GetItem index these two different lists.
        /// </summary>
        private LegacyUIListBase<UIFilterButtonData, LegacyUIFilterButton> _scrollArea = null;
        
        private FieldMessageResource _message = null;
        
        /// <summary>
        /// Grid cursor for the next added button, reset to (96, 36) by ClearSortFilter.
        /// </summary>
        private int _filterButtonOffsetX = 0;
        private int _filterButtonOffsetY = 0;
        
        private SortFilterTypeCategory _type = SortFilterTypeCategory.Sort;
        
        /// <summary>
        /// Snapshot written by UpdateItemList and copied back by RestoreSelectedIndex.
        /// </summary>
        private List<SortFilterTypeData> _prevSelectedTypeDataList = new List<SortFilterTypeData>();
        private int _prevSelecteIndex = 0;
        
        /// <summary>
        /// Filter mode keeps its selection here; Sort mode uses _selectedIndex instead. In Filter
        /// mode SelectItem also moves _selectedIndex to the last row toggled on.
        /// </summary>
        private List<SortFilterTypeData> _selectedTypeDataList = new List<SortFilterTypeData>();
        private int _selectedIndex = 0;
        
        private LegacyUIAnimationObjectNew _animationObject = null;
        
        public LegacyUISortFilterPopup (SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
        {
            _type = type;
            
            _message = message;
            
            // The backdrop is parented to the canvas rather than to the popup transform, so
            // SetActive and Destroy must handle it separately.
            _back = new LegacyUIRawImage (LegacyUIRawImage.ImageType.Normal, uiCreator);
            _back.SetParent (uiCanvas.canvasTransform);
            _back.SetAnchor (RectTransformAnchor.ProportionallyResize);
            _back.SetSize (0, 0);
            
            _animationObject = new LegacyUIAnimationObjectNew (uiCanvas.canvasTransform, "SortFilterPopup");
            _animationObject.SetAnimationType (LegacyUIAnimationObjectNew.AnimationType.Custom);
            // Registering this object as the open, close and loop handler makes the animation
            // object drive the Start/Update/End methods at the bottom of this class.
            _animationObject.SetOpenObject (this);
            _animationObject.SetCloseObject (this);
            _animationObject.SetLoopObject (this);
            
            // The window and the scroll area below are parented to this transform, so it must be
            // fetched before they are created.
            _rectTransform = _animationObject.GetTransform ();
            
            _window = new LegacyUIPopupWindow (_rectTransform, uiCreator);
            _window.CreateYesNo (_message.commonMessage.GetMessage (104), _message.commonMessage.GetMessage (105), false);
            
            _scrollArea = new LegacyUIListBase<UIFilterButtonData, LegacyUIFilterButton> (_rectTransform, "ScrollArea");
            _scrollArea.CreateScrollAreaObject (192, 72, ScrollAreaWidth, ScrollAreaHeightFilter, this, uiCreator);
            // The list calls UpdateItem to bind a data row to a pooled button whenever a row needs
            // to be shown.
            _scrollArea.updateItemCallBack = UpdateItem;
            _scrollArea.SetReuse (true);
            _scrollArea.SetPosition (0, 23);
            
            // Twelve pooled buttons are created up front; with reuse on, data rows are bound onto
            // them through UpdateItem.
            CreateItems (12, uiCreator);
            
            SetSize (Width, Height);
            SetActive (false);
        }
        
        /// <summary>
        /// Item 0 is built from scratch, and each later item is an Instantiate copy of item 0's
        /// GameObject wrapped through Duplicate. That makes item 0 a prerequisite for every copy.
        /// With num of 0, nothing is created.
        /// </summary>
        private void CreateItems (int num, LegacyUICreator uiCreator)
        {
            _scrollArea.CreateMenuItems (num);
            RectTransform content = _scrollArea.GetContentRectTransform ();
            for (int i = 0; i < num; ++i) {
                if (i < 1) {
                    _scrollArea.AddScrollItem (new LegacyUIFilterButton (content, _message, uiCreator));
                } else {
                    GameObject duplicateObj = GameObject.Instantiate (_scrollArea.GetItem (0).gameObject);
                    LegacyUIFilterButton filterButton = new LegacyUIFilterButton (_message);
                    filterButton.Duplicate (content, duplicateObj);
                    
                    _scrollArea.AddScrollItem (filterButton);
                }
            }
        }
        
        public void Destroy ()
        {
            // Each reference is nulled after destruction, so a second call to Destroy does
            // nothing.
            if (_animationObject != null) {
                _animationObject.Destroy ();
                _animationObject = null;
            }
            
            if (_back != null) {
                _back.Destroy ();
                _back = null;
            }
        }
        
        public void Update ()
        {
            _scrollArea.Update ();
        }
        
        public void SetSize (float width, float height)
        {
            _rectTransform.sizeDelta = new UnityEngine.Vector2 (width, height);
            
            _window.SetSize (width, height);
        }
        
        public Vector2 GetSize ()
        {
            return _rectTransform.sizeDelta;
        }
        
        public void SetPosition (float x, float y)
        {
            _rectTransform.anchoredPosition = new UnityEngine.Vector2 (x, y);
        }
        
        public void SetActive (bool b)
        {
            // The backdrop sits outside the animated transform, so it is toggled alongside it to
            // keep the two in step.
            _back.SetActive (b);
            _animationObject.SetActive (b);
        }
        
        public bool IsActive ()
        {
            return _animationObject.IsActive();
        }
        
        /// <summary>
        /// Turns input on or off for both the option buttons and the window buttons; the open and
        /// close animations call this to block taps while closing.
        /// </summary>
        public void SetEnabled (bool b)
        {
            _scrollArea.SetEnableControl (b);
            _window.SetEnableControl (b);
        }
        
        /// <summary>
        /// Reads the data row at _selectedIndex, so the list must already hold data and the index
        /// must be in range.
        /// </summary>
        public int GetSelectedType ()
        {
            return _scrollArea.GetData (_selectedIndex).sortFilterType.type;
        }
        
        public SortFilterTypeData GetSelectData ()
        {
            return _scrollArea.GetData (_selectedIndex).sortFilterType;
        }
        
        /// <summary>
        /// Changes how UpdateItem and SelectItem treat taps. Buttons already shown keep their look
        /// until UpdateItem runs again.
        /// </summary>
        public void SetSortFilterTypeCategory (SortFilterTypeCategory _sortFilterTypeCategory)
        {
            _type = _sortFilterTypeCategory;
        }
        
        /// <summary>
        /// Content height is the largest posY plus 36 over all data rows. For example, rows at posY
        /// 36 and 108 give a height of 144. With no rows, the height stays 0. InitListSpecify then
        /// builds the visible items from the data.
        /// </summary>
        public void CreateList ()
        {
            float maxX = 0;
            float maxY = 0;
            for (int i = 0; i < _scrollArea.GetDataCount (); ++i) {
                UIFilterButtonData data = _scrollArea.GetData (i);
                if ((data.posX + 96) > maxX) {
                    maxX = data.posX + 96;
                }
                
                if ((data.posY + 36) > maxY) {
                    maxY = data.posY + 36;
                }
            }
            _scrollArea.SetContentSize (ScrollAreaWidth, maxY);
            
            _scrollArea.InitListSpecify ();
        }
        
        public void UpdateItemList ()
        {
            // The current selection is copied before the list is rebuilt, so RestoreSelectedIndex
            // can return to this state.
            _prevSelectedTypeDataList.Clear ();
            for (int i = 0; i < _selectedTypeDataList.Count; ++i) {
                _prevSelectedTypeDataList.Add (_selectedTypeDataList[i]);
            }
            _prevSelecteIndex = _selectedIndex;
            
            CreateList ();
        }
        
        /// <summary>
        /// startIndex picks the pooled button and allIndex picks the data row. Only Normal rows get
        /// a selection state here. In Sort mode a row is selected only when its allIndex equals
        /// _selectedIndex. In Filter mode a row is selected when its type appears in
        /// _selectedTypeDataList, so rows sharing a type all show as selected. The data flag is
        /// written along with the button so the two stay in step.
        /// </summary>
        public void UpdateItem (int startIndex, int allIndex)
        {
            LegacyUIFilterButton filterButton = _scrollArea.GetItem (startIndex);
            UIFilterButtonData data = _scrollArea.GetData (allIndex);
    
            filterButton.SetData (data);
            filterButton.SetPosition (data.posX, data.posY);
            if (data.selectType == UIFilterButtonData.SelectType.Normal) {
                if (_type == SortFilterTypeCategory.Sort) {
                    if (_selectedIndex == allIndex) {
                        data.selected = true;
                        filterButton.SetSelected (true);
                    } else {
                        data.selected = false;
                        filterButton.SetSelected (false);
                    }
                } else {
                    data.selected = false;
                    
                    for (int i = 0; i < _selectedTypeDataList.Count; ++i) {
                        if (data.sortFilterType.type == _selectedTypeDataList[i].type) {
                            data.selected = true;
                            break;
                        }
                    }
                    
                    filterButton.SetSelected(data.selected);
                }
            }
        }
        
        public void SetSelectedIndex (int index)
        {
            _selectedIndex = index;
        }
        
        /// <summary>
        /// Picks the first data row whose type matches. If nothing matches, _selectedIndex is left
        /// unchanged. The SelectAll and DeselectAll rows are added with type 0, so a tag of 0 can
        /// match them if they come first.
        /// </summary>
        public void SetSelectedIndexByTag (int type)
        {
            for (int i = 0, max = _scrollArea.GetDataCount (); i < max; ++i) {
                if (_scrollArea.GetData (i).sortFilterType.type == type) {
                    SetSelectedIndex (i);
                    break;
                }
            }
        }
        
        public int GetSelectedIndex ()
        {
            return _selectedIndex;
        }
        
        /// <summary>
        /// Maps each incoming type to the first Normal data row with that type and stores that
        /// row's own SortFilterTypeData object. Types with no row are dropped, and repeated input
        /// types are added again. Rows must be added before this is called.
        /// </summary>
        public void SetSelectList (SortFilterTypeData[] list)
        {
            _selectedTypeDataList.Clear ();
            for (int i = 0; i < list.Length; ++i) {
                SortFilterTypeData data = list[i];
                for (int j = 0; j < _scrollArea.GetDataCount (); ++j) {
                    UIFilterButtonData buttonData = _scrollArea.GetData (j);
                    if (buttonData.selectType == UIFilterButtonData.SelectType.Normal && data.type == buttonData.sortFilterType.type) {
                        _selectedTypeDataList.Add (buttonData.sortFilterType);
                        break;
                    } else {
                        continue;
                    }
                }
            }
        }
        
        public SortFilterTypeData[] GetSelectDataArray ()
        {
            return _selectedTypeDataList.ToArray ();
        }
        
        /// <summary>
        /// Changes only the list. Buttons on screen are updated by SelectItem, and off-screen rows
        /// catch up when UpdateItem binds them.
        /// </summary>
        public void SelectAll ()
        {
            _selectedTypeDataList.Clear ();
            
            for (int i = 0; i < _scrollArea.GetDataCount (); ++i) {
                if (_scrollArea.GetData (i).selectType == UIFilterButtonData.SelectType.Normal) {
                    _selectedTypeDataList.Add (_scrollArea.GetData (i).sortFilterType);
                }
            }
        }
        
        public void DeselectAll ()
        {
            _selectedTypeDataList.Clear ();
        }
        
        /// <summary>
        /// Restores both the type list and the index from the snapshot taken in UpdateItemList.
        /// </summary>
        public void RestoreSelectedIndex ()
        {
            _selectedTypeDataList.Clear ();
            for (int i = 0; i < _prevSelectedTypeDataList.Count; ++i) {
                _selectedTypeDataList.Add (_prevSelectedTypeDataList[i]);
            }
            
            _selectedIndex = _prevSelecteIndex;
        }
        
        private void SelectItem (LegacyUIFilterButton button)
        {
            // The new index is held in a local variable and committed at the end, so the Sort
            // branch can still read the old _selectedIndex to clear the previous highlight.
            int selectedIndex = _selectedIndex;
            
            if (_type == SortFilterTypeCategory.Filter) {
                SoundManager.PlaySE (1004);
                // SelectAll and DeselectAll update the list, then repaint only the active pooled
                // buttons; the SelectAll branch also skips the special rows.
                if (button.itemData.selectType == UIFilterButtonData.SelectType.SelectAll) {
                    SelectAll ();
                    for (int i = 0; i < _scrollArea.GetItemCount (); ++i) {
                        LegacyUIFilterButton item = _scrollArea.GetItem (i);
                        if (item.gameObject.activeSelf == true && item.itemData.selectType == UIFilterButtonData.SelectType.Normal) {
                            item.SetSelected (true);
                        }
                    }
                } else if (button.itemData.selectType == UIFilterButtonData.SelectType.DeselectAll) {
                    DeselectAll ();
                    for (int i = 0; i < _scrollArea.GetItemCount (); ++i) {
                        LegacyUIFilterButton item = _scrollArea.GetItem (i);
                        if (item.gameObject.activeSelf == true) {
                            item.SetSelected (false);
                        }
                    }
                } else {
                    // A Normal row toggles: if its type is already in the list, that entry is
                    // removed and the active button bound to the same data is cleared; otherwise
                    // the row is marked and its type added. Turning a row off leaves
                    // _selectedIndex where it was.
                    bool selected = true;
                    
                    for (int i = 0; i < _selectedTypeDataList.Count; ++i) {
                        if (button.itemData.sortFilterType.type == _selectedTypeDataList[i].type) {
                            UIFilterButtonData data = _scrollArea.GetData (button.itemData.allIndex);
                            data.selected = false;
                            _selectedTypeDataList.RemoveAt (i);
                            for (int j = 0; j < _scrollArea.GetItemCount (); ++j) {
                                LegacyUIFilterButton item = _scrollArea.GetItem (j);
                                if (item.gameObject.activeSelf == false) {
                                    continue;
                                } else {
                                    if (item.itemData == data) {
                                        item.SetSelected (false);
                                        selected = false;
                                        break;
                                    }
                                }
                            }
                            
                            break;
                        }
                    }
                    
                    if (selected == true) {
                        button.itemData.selected = true;
                        button.SetSelected (true);
                        selectedIndex = button.itemData.allIndex;
                        _selectedTypeDataList.Add (button.itemData.sortFilterType);
                    }
                }
            } else {
                // Tapping the row that is already selected does nothing and plays no sound.
                // Otherwise the new row is marked, and the old row's data, plus any active button
                // bound to it, is cleared.
                if (_type == SortFilterTypeCategory.Sort && _selectedIndex != button.itemData.allIndex) {
                    SoundManager.PlaySE (1004);
                    button.itemData.selected = true;
                    button.SetSelected (true);
                    selectedIndex = button.itemData.allIndex;
                    
                    UIFilterButtonData data = _scrollArea.GetData (_selectedIndex);
                    data.selected = false;
                    for (int i = 0; i < _scrollArea.GetItemCount (); ++i) {
                        if (_scrollArea.GetItem (i).IsActive () == false) {
                            continue;
                        } else {
                            if (_scrollArea.GetItem (i).itemData == data) {
                                _scrollArea.GetItem (i).SetSelected (false);
                            }
                        }
                    }
                }
            }
            
            _selectedIndex = selectedIndex;
        }
        
        public void OnPointerDown (UnityEngine.EventSystems.PointerEventData e, int viewIndex)
        {
        }
        
        /// <summary>
        /// Scans only the active pooled buttons and hands each one that reports being pushed by
        /// this pointer event to SelectItem.
        /// </summary>
        public void OnPointerUp (UnityEngine.EventSystems.PointerEventData e, int viewIndex)
        {
            for (int i = 0; i < _scrollArea.GetItemCount (); ++i) {
                LegacyUIFilterButton button = _scrollArea.GetItem (i);
                
                if (button.gameObject.activeSelf == false) {
                    continue;
                }
                
                if (button.GetPushedFlag (e)) {
                    SelectItem (button);
                }
            }
        }
        
        public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType ()
        {
            LegacyUIPopupWindow.PushedButtonType pushedButtonType = LegacyUIPopupWindow.PushedButtonType.None;
            // The close button or the back action is checked first, so it wins over the extension
            // buttons. Extension result 0 maps to Close, 1 to Decision, and any other value gives
            // None.
            if (_window.GetPushedFlagCloseButton () || KeyConfig.ActionBackDown ()) {
                SoundManager.PlaySE (1001);
                pushedButtonType = LegacyUIPopupWindow.PushedButtonType.Close; 
            } else {
                int result = _window.GetPushedExtensionButtonType ();
                if (result == 0) {
                    SoundManager.PlaySE (1001);
                    pushedButtonType = LegacyUIPopupWindow.PushedButtonType.Close; 
                } else if (result == 1) {
                    SoundManager.PlaySE (1004);
                    pushedButtonType = LegacyUIPopupWindow.PushedButtonType.Decision;
                }
            }
            
            return pushedButtonType;
        }
        
        private void ClearSortFilter ()
        {
            _scrollArea.ClearData ();
            // Puts the grid cursor back on the first slot, the first column of the first row.
            _filterButtonOffsetX = 96;
            _filterButtonOffsetY = 36;
        }
        
        public void InitSortFilter (string title)
        {
            _window.SetTitle (title);
            ClearSortFilter ();
        }
        
        public void AddSortFilter (int type, string text)
        {
            // These overloads default group to 0 and isNewLine to false, and always add Normal
            // rows.
            AddSortFilter (UIFilterButtonData.SelectType.Normal, type, 0, text, false);
        }
        
        public void AddSortFilter (int type, string text, bool isNewLine)
        {
            AddSortFilter (UIFilterButtonData.SelectType.Normal, type, 0, text, isNewLine);
        }
        
        public void AddSortFilter (int type, int group, string text)
        {
            AddSortFilter (UIFilterButtonData.SelectType.Normal, type, group, text, false);
        }
        
        public void AddSortFilter (int type, int group, string text, bool isNewLine)
        {
            AddSortFilter (UIFilterButtonData.SelectType.Normal, type, group, text, isNewLine);
        }
        
        /// <summary>
        /// Adds two special rows with type 0 and group 0; they take up grid slots like any other
        /// row.
        /// </summary>
        public void AddAllSelectAndAllDeselect ()
        {
            Message fieldMessage = _message.fieldMessage;
            AddSortFilter (UIFilterButtonData.SelectType.SelectAll, 0, 0, fieldMessage.GetMessage (605), false);
            AddSortFilter (UIFilterButtonData.SelectType.DeselectAll, 0, 0, fieldMessage.GetMessage (606), false);
        }
        
        private void AddSortFilter (UIFilterButtonData.SelectType selectType, int type, int group, string text, bool isNewLine)
        {
            UIFilterButtonData buttonData = new UIFilterButtonData ();
            // allIndex equals the row's position in the data list, which UpdateItem and SelectItem
            // compare against.
            buttonData.allIndex = _scrollArea.GetDataCount ();
            
            SortFilterTypeData sortFilterTypeData = new SortFilterTypeData ();
            sortFilterTypeData.type = type;
            sortFilterTypeData.group = group;
            sortFilterTypeData.text = text;
            
            buttonData.sortFilterType = sortFilterTypeData;
            buttonData.text = text;
            buttonData.selectType = selectType;
            // A forced new line always lands 20 units below where a normal wrap would. Trace: A at
            // (96,36), B at (288,36), C at (480,36), after which the cursor wraps to (96,108); a
            // new-line row then goes to y 128. If the new line is requested at x 288 instead, 36 +
            // 92 also gives 128.
            if (isNewLine) {
                if (192 > _filterButtonOffsetX) {
                    _filterButtonOffsetY += NewLineOffset;
                } else {
                    _filterButtonOffsetY += 92;
                }

                _filterButtonOffsetX = 96;
            }

            buttonData.posX = _filterButtonOffsetX;
            buttonData.posY = _filterButtonOffsetY;

            _scrollArea.AddData (buttonData);

            // Three columns at x 96, 288 and 480; after the third, the cursor wraps to the next
            // row, 72 units lower.
            if (_filterButtonOffsetX >= 384) {
                _filterButtonOffsetX = 96;
                _filterButtonOffsetY += 72;
            } else {
                _filterButtonOffsetX += 192;
            }
        }
        
        public void StartOpenAnimation ()
        {
            // Scale is set to zero before showing, so the popup starts collapsed rather than at
            // full size.
            _animationObject.SetScale (0.0f, 0.0f);
            _animationObject.StartOpenAnimation ();
            
            SetEnabled (true);
            SetActive (true);
        }

        public void UpdateOpenAnimation (float t)
        {
            // Scale follows a back ease-out, which overshoots 1 before settling, while the
            // backdrop alpha rises linearly from 0 to 0.5.
            float scale = MathHelper.Lerp (0.0f, 1.0f, EaseHelper.BackEaseOut (t));
            float a = MathHelper.Lerp (0.0f, 0.5f, t);
            
            _animationObject.SetScale (scale, scale);
            _back.SetColor (new UnityEngine.Color (0, 0, 0, a));
        }

        public void EndOpenAnimation ()
        {
            SetEnabled (true);
        }

        public void StartCloseAnimation ()
        {
            _animationObject.SetScale (1.0f, 1.0f);
            _animationObject.StartCloseAnimation ();
            
            // Input is disabled as soon as closing starts, so taps during the shrink are ignored.
            SetEnabled (false);
        }

        public void UpdateCloseAnimation (float t)
        {
            // Scale shrinks with a quadratic ease-in while the backdrop alpha fades linearly from
            // 0.5 to 0.
            float scale = MathHelper.Lerp (1.0f, 0.0f, EaseHelper.QuadEaseIn (t));
            float a = MathHelper.Lerp (0.5f, 0.0f, t);
            
            _animationObject.SetScale (scale, scale);
            _back.SetColor (new UnityEngine.Color (0, 0, 0, a));
        }

        
        public void UpdateLoopAnimation (float t)
        {
            _scrollArea.UpdateLoopAnimation (t);
        }
    }
}
