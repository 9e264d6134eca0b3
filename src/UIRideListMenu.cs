/*
 * Builds and runs a sliding ride-list window: a menu frame with a filter button and a vertical
 * scroll area that recycles five row views over any number of ride entries. InitList loads the
 * data. SelectItem and SelectItemFirst, or pointer releases routed through the table-view listener
 * methods, move a single selection, which is kept both as a data flag and as the highlighted
 * visible row. Owners learn of selection changes, row button presses and window button presses
 * through three callback fields. Update must be called every frame for the scroll area and for
 * window button polling, and Start/StartCloseAnimation switch input on and off together with the
 * slide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
    /// <summary>
    /// Acts as both the animation loop object and the table-view listener of its own scroll area.
    /// </summary>
    public class UIRideListMenu : IUIAnimationLoop, LegacyUITableViewListener {
        /// <summary>
        /// Max counts the real buttons, so Update polls exactly one. SortFilter is an alias of
        /// Filter with the same index 0.
        /// </summary>
        public enum WindowButtonIndex {
            Filter,
            Max,
            SortFilter = Filter,
        }
        private const int Width         = 552;
        private const int Height        = 636;
        private const int ScrollAreaWidth  = 512;
        private const int ScrollAreaHeight = 512;

        public delegate void OnPointerUpSelectedCallback(UIRideListItemData itemData);
        public delegate void OnPointerUpButtonCallback(UIRideListItemData itemData, UIRideListItemData.ButtonType buttonType);
        public delegate void OnPointerUpSortFilterCallback(WindowButtonIndex buttonIndex);

        public OnPointerUpSelectedCallback   pointerUpSelectedCallback;
        public OnPointerUpButtonCallback     pointerUpButtonCallback;
        public OnPointerUpSortFilterCallback pointerUpWindowButtonCallback;

        private RideMenuContext context = null;
        private LegacyUICreator uiCreator = null;

        private LegacyUIAnimationObjectNew animObject = null;
        private LegacyUIListBase<UIRideListItemData, UIRideListItem> scrollArea = null;
        private LegacyUIMenuWindow uiWindow = null;

        /// <summary>
        /// The entry currently selected, or null. It must match the one entry whose selected flag
        /// is true, so the next change can clear that flag.
        /// </summary>
        private UIRideListItemData selectedData = null;

        /// <summary>
        /// The window, scroll area and buttons are all parented under the animation object, so
        /// sliding it moves everything. It starts inactive until an open animation runs.
        /// </summary>
        public UIRideListMenu(UICanvas uiCanvas, RideMenuContext inContext, LegacyUICreator inUICreator) {
            context = inContext;
            uiCreator = inUICreator;

            animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "RideList");
            animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            animObject.SetAnchor(RectTransformAnchor.LeftCenter);
            animObject.SetActive(false);
            animObject.SetLoopObject(this);
            animObject.SetSize(552, 636);
            RectTransform parent = animObject.GetTransform();

            uiWindow = new LegacyUIMenuWindow(parent, uiCreator);
            uiWindow.SetSize(552, 636);

            scrollArea = new LegacyUIListBase<UIRideListItemData, UIRideListItem>(parent, "ScrollArea");
            // The row height comes from UIRideListItem.Height, and the visible area is 512 by 512.
            scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, UIRideListItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            scrollArea.updateItemCallBack = UpdateItem;
            // With reuse on, the five views are rebound through UpdateItem while scrolling, so row
            // state must come from data, not from the views.
            scrollArea.SetReuse(true);

            CreateItems(5);

            CreateButtons();
        }

        public void Destroy() {
            if (animObject != null) {
                animObject.Destroy();
                animObject = null;
            }
        }

        /// <summary>
        /// Only the first view is built from textures. The others are Instantiate copies of it,
        /// rebound with Duplicate, so their child layout matches. The clone source exists from the
        /// first pass, so later passes can copy it.
        /// </summary>
        private void CreateItems(int num) {
            scrollArea.CreateMenuItems(num);

            RectTransform contentRectTransform = scrollArea.GetContentRectTransform();

            UIRideListItem uiClone = null;
            for (int i = 0; i < num; ++i) {
                UIRideListItem uiLLItem;
                if (i == 0) {
                    uiLLItem = uiClone = new UIRideListItem(contentRectTransform);
                    uiLLItem.CreateObjects(uiCreator, context.messageResource);
                } else {
                    GameObject uiLLItemObj = UnityEngine.Object.Instantiate(uiClone.gameObject);
                    uiLLItem = new UIRideListItem();
                    uiLLItem.Duplicate(contentRectTransform, uiLLItemObj);
                }
                scrollArea.AddScrollItem(uiLLItem);
            }
        }

        private void CreateButtons() {
            uiWindow.CreateButtons(1);
            uiWindow.SetButton((int)WindowButtonIndex.Filter, LegacyUIMenuWindow.ButtonType.Normal, context.messageResource.fieldMessage.GetMessage(604));
            uiWindow.SetButtonSize((int)WindowButtonIndex.Filter, 152);
            uiWindow.SetButtonPosition((int)WindowButtonIndex.Filter, 160);
        }

        /// <summary>
        /// Replaces all entries and rebuilds the list. If several entries arrive flagged as
        /// selected, the last one becomes selectedData. The count label shows the full list length,
        /// and the empty text is handed to the scroll area on every load.
        /// </summary>
        public void InitList(List<UIRideListItemData> rideList) {
            selectedData = null;
            scrollArea.ClearData();
            int cnt = rideList.Count;
            for (int i = 0; i < cnt; ++i) {
                var data = rideList[i];

                scrollArea.AddData(data);

                if (data.selected) {
                    selectedData = data;
                }
            }

            scrollArea.InitList();
            scrollArea.ShowEmptyText(context.messageResource.rideMessage.GetMessage(102), uiCreator);

            uiWindow.SetTitle(context.messageResource.rideMessage.GetMessage(101));
            uiWindow.SetCount(rideList.Count.ToString());
        }

        public void SetPrevScrollPosition() {
            scrollArea.SetPrevScrollPosition();
        }

        /// <summary>
        /// Clears the old selection, then selects entry 0 and scrolls to the top. With no entries
        /// the selection becomes null. Either way the selection callback fires, possibly with null.
        /// </summary>
        public void SelectItemFirst() {
            if (selectedData != null) {
                SetSelectedItem(false, selectedData);
            }
            if (scrollArea.GetDataCount() <= 0) {
                selectedData = null;
            } else {
                selectedData = scrollArea.GetData(0);
                SetSelectedItem(true, selectedData);

                scrollArea.SetScrollPosition(0, 0);
            }

            if (pointerUpSelectedCallback != null) {
                pointerUpSelectedCallback(selectedData);
            }
        }

        /// <summary>
        /// Looks for the first entry whose ride id matches. If none matches, the selection ends up
        /// null, no row is highlighted, and the callback is still invoked with null.
        /// </summary>
        public void SelectItem(int rideMasterId) {
            if (selectedData != null) {
                SetSelectedItem(false, selectedData);
            }
            selectedData = null;
            
            int n = scrollArea.GetDataCount();
            for (int i = 0; i < n; ++i) {
                var data = scrollArea.GetData(i);
                if (data.rideCharaData.id == rideMasterId) {
                    selectedData = data;
                    SetSelectedItem(true, selectedData);
                    break;
                }
            }

            if (pointerUpSelectedCallback != null) {
                pointerUpSelectedCallback(selectedData);
            }
        }

        /// <summary>
        /// Writes the flag into the data, then updates the highlight only on an active view that
        /// currently shows that data index. An entry scrolled out of view needs no view update,
        /// because SetData reads the flag when a view is next bound to it.
        /// </summary>
        private void SetSelectedItem(bool b, UIRideListItemData data) {
            data.selected = b;
            
            int n = scrollArea.GetItemCount();
            for (int i = 0; i < n; ++i) {
                UIRideListItem item = scrollArea.GetItem(i);
                if (item.IsActive() == false) { continue; }
                
                if (item.itemData.dataIndex == data.dataIndex) {
                    item.SetSelected(b);
                    break;
                }
            }
        }

        /// <summary>
        /// Window buttons are ignored while the slide animation runs. Only the first pushed button
        /// per frame reaches the callback.
        /// </summary>
        public void Update() {
            scrollArea.Update();

            if (IsAnimation() == false) {
                int n = (int)WindowButtonIndex.Max;
                for (int i = 0; i < n; ++i) {
                    if (uiWindow.GetButton(i).GetPushedFlag()) {
                        if (pointerUpWindowButtonCallback != null) {
                            pointerUpWindowButtonCallback((WindowButtonIndex)i);
                        }
                        break;
                    }
                }
            }
        }


        public void SetPosition(float x, float y) {
            animObject.SetPosition(x, y);
        }

        public bool IsActive() {
            return animObject.IsActive();
        }

        public bool IsAnimation() {
            return animObject.IsAnimation();
        }

        /// <summary>
        /// One switch for all input: window buttons and scroll area are enabled or disabled
        /// together.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool b) {
            uiWindow.SetEnableControl(b);
            scrollArea.SetEnableControl(b);
        }

        // コール元:UIListBase -> AddScrollItem, UITableView->Setupitem
        public void UpdateItem(int itemIndex, int dataIndex) {
            // Maps the recycled view slot to the data entry it must now show, then rebinds the
            // row.
            UIRideListItem uiLLItem = scrollArea.GetItem(itemIndex);
            UIRideListItemData uiLLData = scrollArea.GetData(dataIndex);

            uiLLItem.SetData(uiLLData, context.messageResource);
        }

        // 以下、LegacyUITableViewListenerインターフェース実装メソッド
        public void OnPointerDown(PointerEventData e, int viewIndex) {
        }

        /// <summary>
        /// The view index from the event is not used. Instead every active view is hit-tested in
        /// order, and only the first hit is handled. Pressing the background of an unselected row
        /// moves the selection and reports it. Pressing an already selected row only plays the
        /// sound. Pressing the row button forwards the data and its button type.
        /// </summary>
        public void OnPointerUp(PointerEventData e, int viewIndex) {
            int n = scrollArea.GetItemCount();
            for (int i = 0; i < n; ++i) {
                UIRideListItem uiLLItem = scrollArea.GetItem(i);
                if (uiLLItem.gameObject.activeSelf == false) { continue; }

                UIRideListItem.PushedType pushedType = uiLLItem.GetPushedType(e);
                if (pushedType != UIRideListItem.PushedType.None) {
                    SoundManager.PlaySE(1004);

                    if (pushedType == UIRideListItem.PushedType.Base) {
                        if (uiLLItem.itemData.selected == false) {
                            if (selectedData != null) {
                                SetSelectedItem(false, selectedData);
                            }
                            selectedData = uiLLItem.itemData;
                            SetSelectedItem(true, selectedData);

                            if (pointerUpSelectedCallback != null) {
                                pointerUpSelectedCallback(uiLLItem.itemData);
                            }
                        }
                    } else if (pushedType == UIRideListItem.PushedType.Button) {
                        if (pointerUpButtonCallback != null) {
                            pointerUpButtonCallback(uiLLItem.itemData, uiLLItem.itemData.buttonType);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Input is enabled as soon as opening starts and disabled as soon as closing starts.
        /// </summary>
        public void StartOpenAnimation() {
            animObject.StartOpenAnimation();
            TotalizedEnableStatedChanged(true);
        }

        public void StartCloseAnimation() {
            animObject.StartCloseAnimation();
            TotalizedEnableStatedChanged(false);
        }

        /// <summary>
        /// Called by the animation object for its loop animation; the time value is passed straight
        /// to the scroll area.
        /// </summary>
        public void UpdateLoopAnimation(float t) {
            scrollArea.UpdateLoopAnimation(t);
        }
    }
} // Briletro
