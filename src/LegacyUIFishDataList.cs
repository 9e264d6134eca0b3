/*
 * Builds and runs a sliding window that lists fish in a scrolling set of reusable button rows,
 * with optional cancel, filter, sort and special-action buttons. The constructor assembles the
 * animated container, a titled menu window, a vertical scroll area with five pooled rows and four
 * hidden buttons, sized 552 by 636. Callers feed rows with UpdateData, and the scroll area calls
 * UpdateItem to fill a pooled row for a given data index. The owner polls Update for the sort and
 * special buttons and GetPushedFlagCloseButton for cancel. Row taps arrive through OnPointerUp and
 * are passed on through whichever callback is set.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class LegacyUIFishDataList : IUIAnimationLoop, LegacyUITableViewListener
    {
        public delegate void OnPointerUpCallBack(UIFishData data, LegacyUIFishButton button);

        public delegate void OnPointerUpNumberCallBack(int value);

        /// <summary>
        /// Asked before a row tap is handled; returning true makes OnPointerUp ignore the tap.
        /// </summary>
        public delegate bool ParentBool();

        public delegate void OnPointerUpSelectedCallBack(UIDirectData itemData);

        public delegate void OnPointerUpDeselectionCallBack(UIDirectData itemData, bool selected);

        public delegate void OnPointerUpSortButtonCallBack();

        public delegate void OnPointerUpSpecialButtonCallBack();

        /// <summary>
        /// Chooses what pointerUpNumberCallBack receives: the row's allIndex or its tag.
        /// </summary>
        public enum ReturnType
        {
            Index,
            Tag
        }

        public const int Width = 552;

        public const int Height = 636;

        public const int ScrollAreaWidth = 512;

        public const int ScrollAreaHeight = 512;

        /// <summary>
        /// Starts as an empty array rather than null, so GetFilterList returns an array even before
        /// any SetFilterList call. This class only stores the list and does no filtering itself.
        /// </summary>
        private int[] _filterList = new int[0];

        /// <summary>
        /// Slot numbers of the window buttons. CreateButtons and the Set...Active methods pass the
        /// matching literals 0 to 3.
        /// </summary>
        private const int ButtonIndexCancel = 0;

        private const int ButtonIndexFilter = 1;

        private const int ButtonIndexSort = 2;

        private const int ButtonIndexSpecialAction = 3;

        private const int ButtonIndexMax = 4;

        private LegacyUIMenuWindow _window;

        private FieldMessageResource _message;

        private LegacyUICreator _uiCreator;

        public OnPointerUpCallBack pointerUpCallBack;

        public OnPointerUpNumberCallBack pointerUpNumberCallBack;

        public ParentBool isParentBusy;

        public OnPointerUpSelectedCallBack pointerUpSelectedCallBack;

        public OnPointerUpDeselectionCallBack pointerUpDeselectionCallBack;

        public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;

        public OnPointerUpSpecialButtonCallBack pointerUpSpecialButtonCallBack;

        private ItemSortType _sortType;

        public ReturnType returnType;

        private LegacyUIListBase<UIFishData, LegacyUIFishButton> _scrollArea;

        private LegacyUIAnimationObjectNew _animObject;

        public LegacyUIFishDataList(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
        {
            this._message = message;
            this._uiCreator = uiCreator;
            // Every widget is parented under this animated container, so opening, closing and
            // positioning move the window and list together. The container starts inactive.
            this._animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "ItemList");
            this._animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            this._animObject.SetAnchor(RectTransformAnchor.CenterCenter);
            this._animObject.SetActive(false);
            this._animObject.SetLoopObject(this);
            RectTransform parentTransform = this._animObject.GetTransform();
            this._window = new LegacyUIMenuWindow(parentTransform, uiCreator);
            this._window.SetTitle(this._message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_TITLE));
            this._scrollArea = new LegacyUIListBase<UIFishData, LegacyUIFishButton>(parentTransform, "ScrollArea");
            this._scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 512, 136, 512, 512, this, uiCreator);
            // UpdateItem is the hook through which the scroll area fills a row for a data index.
            // Reuse is switched on for the rows built next.
            this._scrollArea.updateItemCallBack = UpdateItem;
            this._scrollArea.SetReuse(true);
            this.CreateMenuItems(5);
            this.CreateButtons();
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

        public void SetCount(int min, int max)
        {
            this._window.SetCount(TextUtil.CommonFraction(min, max));
        }

        /// <summary>
        /// Only the first row is built from scratch. The rest are clones of row 0's GameObject
        /// wrapped through Duplicate, so row 0 must exist before the loop reaches i = 1, which the
        /// i &lt; 1 branch ensures.
        /// </summary>
        public void CreateMenuItems(int num)
        {
            _scrollArea.CreateMenuItems(num);
            RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform();
            for (int i = 0; i < num; i++)
            {
                LegacyUIFishButton newItem;
                if (i < 1)
                {
                    newItem = new LegacyUIFishButton(contentRectTransform, this._message);
                    newItem.CreateObjects(this._uiCreator);
                }
                else
                {
                    GameObject baseItem = Object.Instantiate(this._scrollArea.GetItem(0).gameObject);
                    newItem = new LegacyUIFishButton(this._message);
                    newItem.Duplicate(contentRectTransform, baseItem);
                }
                this._scrollArea.AddScrollItem(newItem);
            }
        }

        /// <summary>
        /// Every button starts hidden and is shown through the Set...Active methods. Cancel and
        /// special get the same size 152 and position -168, while filter and sort get 128 at 52 and
        /// 182. The special button has an empty label until SetSpecialButtonName is called.
        /// </summary>
        private void CreateButtons()
        {
            this._window.CreateButtons(4);
            this._window.SetButton(1, LegacyUIMenuWindow.ButtonType.Normal, this._message.fieldMessage.GetMessage(604));
            this._window.GetButton(1).gameObject.SetActive(false);
            this._window.SetButtonSize(1, 128f);
            this._window.SetButtonPosition(1, 52f);
            this._window.SetButton(2, LegacyUIMenuWindow.ButtonType.Normal, this._message.fieldMessage.GetMessage(602));
            this._window.GetButton(2).gameObject.SetActive(false);
            this._window.SetButtonSize(2, 128f);
            this._window.SetButtonPosition(2, 182f);
            this._window.SetButton(0, LegacyUIMenuWindow.ButtonType.Cancel, this._message.itemMenuMessage.GetMessage(1102));
            this._window.GetButton(0).gameObject.SetActive(false);
            this._window.SetButtonSize(0, 152f);
            this._window.SetButtonPosition(0, -168f);
            this._window.SetButton(3, LegacyUIMenuWindow.ButtonType.Normal, string.Empty);
            this._window.GetButton(3).gameObject.SetActive(false);
            this._window.SetButtonSize(3, 152f);
            this._window.SetButtonPosition(3, -168f);
        }

        public void SetSpecialButtonName(string name)
        {
            this._window.SetButton(3, LegacyUIMenuWindow.ButtonType.Normal, name);
        }

        public void SetSpecialActionButtonActive(bool b)
        {
            this._window.GetButton(3).gameObject.SetActive(b);
        }

        public void SetBackButtonActive(bool b)
        {
            this._window.GetButton(0).gameObject.SetActive(b);
        }

        public void SetFilterButtonActive(bool b)
        {
            this._window.GetButton(1).gameObject.SetActive(b);
        }

        public void SetSortButtonActive(bool b)
        {
            this._window.GetButton(2).gameObject.SetActive(b);
        }

        /// <summary>
        /// Sort is checked before the special button, and each handled press returns, so at most
        /// one of the two callbacks fires per call. The sound plays even when no callback is set.
        /// Cancel and filter presses are not read here.
        /// </summary>
        public void Update()
        {
            this._scrollArea.Update();
            if (this._window.GetButton(2).GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                if (this.pointerUpSortButtonCallBack != null)
                {
                    this.pointerUpSortButtonCallBack();
                }
                return;
            }
            if (this._window.GetButton(3).GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                if (this.pointerUpSpecialButtonCallBack != null)
                {
                    this.pointerUpSpecialButtonCallBack();
                }
                return;
            }
        }

        /// <summary>
        /// A press is ignored while the open or close animation runs. The back key counts the same
        /// as the cancel button.
        /// </summary>
        public bool GetPushedFlagCloseButton()
        {
            return !this.IsAnimation() && (this._window.GetButton(0).GetPushedFlag() || KeyConfig.ActionBackDown());
        }

        /// <summary>
        /// Closing also disables list and window input through StartCloseAnimation.
        /// </summary>
        public void Close()
        {
            SoundManager.PlaySE(1001);
            this.StartCloseAnimation();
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

        public void SetPosition(float x, float y)
        {
            this._animObject.SetPosition(x, y);
        }

        public void ClearMenu()
        {
            this._scrollArea.ClearData();
        }

        public void CreateList(LegacyUICreator uiCreator)
        {
            this._scrollArea.InitList();
            this._scrollArea.ShowEmptyText(this._message.itemMenuMessage.GetMessage(1103), uiCreator);
        }

        public bool IsAnimation()
        {
            return this._animObject.IsAnimation();
        }

        public void SetEnableControl(bool b)
        {
            this._scrollArea.SetEnableControl(b);
            this._window.SetEnableControl(b);
        }

        public void SetFilterList(int[] filterList)
        {
            this._filterList = filterList;
        }

        public int[] GetFilterList()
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

        /// <summary>
        /// A null list empties the rows instead of failing. InitList runs either way, so the view
        /// is rebuilt from whatever data is now held.
        /// </summary>
        public void UpdateData(List<UIFishData> data)
        {
            if (data != null)
            {
                this._scrollArea.SetData(data);
            }
            else
            {
                this._scrollArea.ClearData();
            }
            this._scrollArea.InitList();
        }

        public void SetTitle(string title)
        {
            this._window.SetTitle(title);
        }

        public void SetBottomText(string text)
        {
            this._window.SetBottomText(text);
        }

        /// <summary>
        /// Called by the scroll area with startIndex, the pooled row, and allIndex, the position in
        /// the full data list. For bookNo 12 and title T the name reads "12:T"; a bookNo of 0 still
        /// gets the "0:" prefix and always shows the default description. A maxSize of 0 replaces
        /// the size lines with the default description and blanks the count, even if fishingCounter
        /// is 3.
        /// </summary>
        public void UpdateItem(int startIndex, int allIndex)
        {
            LegacyUIFishButton item = this._scrollArea.GetItem(startIndex);
            UIFishData data = this._scrollArea.GetData(allIndex);
            item.allIndex = allIndex;
            item.tag = data.tag;
            if (data.bookNo != 0)
            {
                item.SetItemName(data.bookNo + ":" + data.title);
                if (data.maxSize == 0)
                {
                    item.SetItemExplanation(this._message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_DESC_DEFAULT), string.Empty);
                }
                else
                {
                    string str = TextUtil.Replace(this._message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_SIZE_MIN), FishingUtil.Sizemm(data.minSize, this._message.fishingDictionaryMessage));
                    string str2 = TextUtil.Replace(this._message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_SIZE_MAX), FishingUtil.Sizemm(data.maxSize, this._message.fishingDictionaryMessage));
                    item.SetItemExplanation(str, str2);
                }
            }
            else
            {
                item.SetItemName(data.bookNo + ":" + data.title);
                item.SetItemExplanation(this._message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_DESC_DEFAULT), string.Empty);
            }
            if (data.maxSize == 0)
            {
                item.SetCountText(string.Empty);
            }
            else
            {
                string str3 = TextUtil.Replace(this._message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_NUM), data.fishingCounter.ToString());
                item.SetCountText(str3);
            }
            item.SetRareRank(data.rarity);
            item.SetIcon();
            item.SetSelected(data.selected);
            // Rows with buttonFlag set show an enabled button with their own text. OnPointerUp
            // then expects taps on that button rather than on the row base.
            if (data.buttonFlag)
            {
                item.SetEnabled(true);
                item.SetButtonText(data.buttonText);
            }
            else
            {
                item.SetEnabled(false);
            }
            item.SetCrown(data.sizeRankLarge, data.sizeRankSmall);
        }

        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
            for (int i = 0; i < this._scrollArea.GetItemCount(); i++)
            {
                LegacyUIFishButton item = this._scrollArea.GetItem(i);
                LegacyUIFishButton.PushedButtonType pushedButtonType = item.GetPushedButtonType(e);
                if (pushedButtonType == LegacyUIFishButton.PushedButtonType.Base)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The first visible row whose expected hit zone matches handles the tap, and the loop
        /// stops there. pointerUpCallBack wins when set and does no selection; otherwise the
        /// number-callback path also toggles selection.
        /// </summary>
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            if (this.isParentBusy != null && this.isParentBusy())
            {
                return;
            }
            for (int i = 0; i < this._scrollArea.GetItemCount(); i++)
            {
                LegacyUIFishButton item = this._scrollArea.GetItem(i);
                if (item.gameObject.activeSelf)
                {
                    UIFishData data = this._scrollArea.GetData(item.allIndex);
                    LegacyUIFishButton.PushedButtonType pushedButtonType = LegacyUIFishButton.PushedButtonType.None;
                    if (data.buttonFlag)
                    {
                        pushedButtonType = LegacyUIFishButton.PushedButtonType.Use;
                    }
                    else
                    {
                        pushedButtonType = LegacyUIFishButton.PushedButtonType.Base;
                    }
                    LegacyUIFishButton.PushedButtonType pushedButtonType2 = item.GetPushedButtonType(e);
                    if (pushedButtonType2 == pushedButtonType)
                    {
                        if (this.pointerUpCallBack != null)
                        {
                            this.pointerUpCallBack(data, item);
                        }
                        else if (this.pointerUpNumberCallBack != null)
                        {
                            if (this.returnType == ReturnType.Index)
                            {
                                this.pointerUpNumberCallBack(data.allIndex);
                            }
                            else if (this.returnType == ReturnType.Tag)
                            {
                                this.pointerUpNumberCallBack(data.tag);
                            }
                            // Selection is kept single. When this row turns on, every other
                            // selected data entry is cleared and every other pooled row is drawn
                            // unselected, stopping at the first null row. With row 2 selected,
                            // tapping row 7 selects 7 and clears 2. Turning a row off leaves the
                            // others as they are.
                            data.selected = !data.selected;
                            item.SetSelected(data.selected);
                            if (data.selected)
                            {
                                for (int j = 0; j < this._scrollArea.GetDataCount(); j++)
                                {
                                    if (j != item.allIndex && this._scrollArea.GetData(j).selected)
                                    {
                                        this._scrollArea.GetData(j).selected = false;
                                        for (int k = 0; k < this._scrollArea.GetItemCount(); k++)
                                        {
                                            LegacyUIFishButton item2 = this._scrollArea.GetItem(k);
                                            if (item2 == null)
                                            {
                                                break;
                                            }
                                            if (item2.allIndex != item.allIndex)
                                            {
                                                item2.SetSelected(false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Input is turned on as the open animation starts and off as the close animation starts,
        /// so rows cannot be tapped once closing begins.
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

        /// <summary>
        /// The constructor registers this object as the container's loop object, and this call
        /// forwards the time value to the scroll area.
        /// </summary>
        public void UpdateLoopAnimation(float t)
        {
            this._scrollArea.UpdateLoopAnimation(t);
        }
    }
}
