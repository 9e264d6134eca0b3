/*
 * Owns a slide-in window that lists amount thresholds and the bonuses unlocked at each one. The
 * constructor builds the window, a current-amount label and a scroll area, creates eight row
 * views, loads row data for one numbers id from master data, and then calls InitList. The scroll
 * area calls UpdateItem to bind a data entry to the row view showing it. SetCurrentExchangeAmount
 * marks each entry as reached or not and refreshes the bound rows. GetBonusEffectValue sums the
 * reached values of one effect type, so it depends on the flags set by SetCurrentExchangeAmount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUINumbersExchangeBonusItemList : LegacyUITableViewListener
    {
        private const int Width = 552;

        private const int Height = 636;

        /// <summary>
        /// The viewport width equals the row width of 512, so each row fills it horizontally.
        /// </summary>
        private const int ScrollAreaWidth = 512;

        private const int ScrollAreaHeight = 448;

        private FieldMessageResource _message;

        private LegacyUICreator _uiCreator;

        private UICanvas _uiCanvas;

        private LegacyUIAnimationObjectNew _animationObject;

        private LegacyUIMenuWindow _window;

        private CustomText _currentExchangeAmountText;

        private LegacyUIListBase<UINumbersExchangeBonusItemData, LegacyUINumbersExchangeBonusItem> _scrollArea;

        /// <summary>
        /// Last amount passed to SetCurrentExchangeAmount; each entry's amountCondition is compared
        /// against it.
        /// </summary>
        private int _currentExchangeAmount = 0;


        public LegacyUINumbersExchangeBonusItemList(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, MasterDatas masterData, int numbersId, bool isBuyMenu)
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            _message = message;

            // Root object that carries the slide-in animation. It starts inactive, and every other
            // element here is parented under its transform.
            _animationObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "BonusList");
            _animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animationObject.SetAnchor(RectTransformAnchor.TopLeft);
            _animationObject.SetActive(false);
            _animationObject.SetSize(Width, Height);

            var parent = _animationObject.GetTransform();

            _window = new LegacyUIMenuWindow(parent, uiCreator);
            _window.SetSize(Width, Height);

            // Only the title differs between the two modes; the rows and data are built the same
            // way.
            if (isBuyMenu)
            {
                _window.SetTitle(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_BONUS_LIST_BUY_MODE_WINDOW_NAME));
            }
            else
            {
                _window.SetTitle(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_BONUS_LIST_EXCHANGE_MODE_WINDOW_NAME));
            }

            _currentExchangeAmountText = _uiCreator.CreateText();
            _currentExchangeAmountText.transform.SetParent(parent, false);
            _currentExchangeAmountText.rectTransform.SetAnchor(RectTransformAnchor.Top);
            _currentExchangeAmountText.alignment = TextAnchor.UpperCenter;
            _currentExchangeAmountText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _currentExchangeAmountText.SetFontSize(22);
            _currentExchangeAmountText.SetPosition(0f, -69f);

            _scrollArea = new LegacyUIListBase<UINumbersExchangeBonusItemData, LegacyUINumbersExchangeBonusItem>(parent, "ScrollArea");
            // Row pitch is the row class's Height, so rows sit 72 units apart inside the 512 by
            // 448 viewport.
            _scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, LegacyUINumbersExchangeBonusItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            // The scroll area calls UpdateItem with a view index and a data index, which is how
            // the pooled views show different entries.
            _scrollArea.updateItemCallBack = UpdateItem;
            _scrollArea.SetReuse(true);
            _scrollArea.SetPosition(0f, -32f);

            // Views are created first, then data is added, then InitList is called, so the list
            // starts with both in place.
            CreateMenuItems(8);

            UpdateItemData(masterData, numbersId);

            _scrollArea.InitList();
        }

        /// <summary>
        /// 毎フレーム呼び出し
        /// </summary>
        public void Update()
        {
            // Forwards the per-frame tick to the scroll area.
            _scrollArea.Update();
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void Destroy()
        {
            // The null check and reset let repeated calls do nothing. Every other method here
            // dereferences _animationObject and would throw after this.
            if (_animationObject != null)
            {
                _animationObject.Destroy();
                _animationObject = null;
            }
        }

        /// <summary>
        /// オブジェクトを再配置する
        /// </summary>
        public void LocateObjects()
        {
            // Position is measured from the canvas's left and bottom edges. Both branches apply
            // the same offsets, so a left of 0 and a bottom of 0 give (430, 316) in either
            // orientation.
            float x = _uiCanvas.getCoords().getLeftX();
            float y = _uiCanvas.getCoords().getBottomY();

            if (Hardware.IsLandscape())
            {
                _animationObject.SetPosition(x + 430f, y + 318f - 2);
            }
            else
            {
                _animationObject.SetPosition(x + 430f, y + 318f - 2);
            }
        }

        /// <summary>
        /// Only the first view is built with CreateObjects. The rest are Instantiate clones of it,
        /// wrapped through Duplicate, which finds their children by index.
        /// </summary>
        private void CreateMenuItems(int num)
        {
            _scrollArea.CreateMenuItems(num);

            var content = _scrollArea.GetContentRectTransform();

            for (int i = 0; i < num; i++)
            {
                LegacyUINumbersExchangeBonusItem item;

                // The clone source GetItem(0) exists because iteration 0 builds that item and adds
                // it with AddScrollItem before any clone is made.
                if (i < 1)
                {
                    item = new LegacyUINumbersExchangeBonusItem(content);
                    item.CreateObjects(_uiCreator);
                }
                else
                {
                    var dupGo = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
                    item = new LegacyUINumbersExchangeBonusItem();
                    item.Duplicate(content, dupGo);
                }

                _scrollArea.AddScrollItem(item);
            }
        }

        /// <summary>
        /// Walks the bonus records in master order and starts a header entry whenever
        /// amountCondition differs from the previous matching record. For example, matching
        /// conditions 10, 10, 20 give header 10, two effects, header 20, one effect. Records with
        /// the same amount that are not adjacent get separate headers.
        /// </summary>
        private void UpdateItemData(MasterDatas master, int numbersId)
        {
            List<UINumbersExchangeBonusItemData> items = new List<UINumbersExchangeBonusItemData>();
            // Starting at -1 makes the first matching record open a header, unless its own amount
            // is -1.
            int currentNum = -1;
            for (int i = 0; i < master.masterCasinoNumbersBonusData.records.Length; i++)
            {
                CasinoNumbersBonusData record = master.masterCasinoNumbersBonusData.records[i];

                if (numbersId != record.numbersId)
                {
                    continue;
                }

                if (currentNum != record.amountCondition)
                {
                    currentNum = record.amountCondition;
                    UINumbersExchangeBonusItemData headerItem = new UINumbersExchangeBonusItemData();
                    headerItem.amountCondition = record.amountCondition;
                    headerItem.bonusType = NumbersBonusEffectType.None;
                    headerItem.value = 0;
                    items.Add(headerItem);
                }

                UINumbersExchangeBonusItemData item = new UINumbersExchangeBonusItemData();
                item.amountCondition = record.amountCondition;
                item.bonusType = record.effectType;
                item.value = record.value;
                items.Add(item);
            }

            // Entries are added only after the whole list is built; a record whose numbersId
            // doesn't match adds nothing.
            for (int i = 0; i < items.Count; i++)
            {
                _scrollArea.AddData(items[i]);
            }
        }

        /// <summary>
        /// 現在の交換枚数を更新
        /// </summary>
        public void SetCurrentExchangeAmount(int amount, bool isBuyMenu)
        {
            // The label message depends on the mode, and the amount is substituted into it.
            _currentExchangeAmount = amount;
            if (isBuyMenu)
            {
                _currentExchangeAmountText.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_BONUS_LIST_CURRENT_SUM), _currentExchangeAmount.ToString());
            }
            else
            {
                _currentExchangeAmountText.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_BONUS_LIST_PRE_SUM), _currentExchangeAmount.ToString());
            }

            // Every data entry is updated, not just the visible ones, so rows bound later by
            // scrolling show current flags. Header entries get the flag too.
            int dataCount = _scrollArea.GetDataCount();
            for (int i = 0; i < dataCount; i++)
            {
                UINumbersExchangeBonusItemData data = _scrollArea.GetData(i);
                // At or below counts as reached: with amount 15, entries at 10 are reached and
                // entries at 20 are not.
                if (data.amountCondition <= _currentExchangeAmount)
                {
                    data.isReach = true;
                }
                else
                {
                    data.isReach = false;
                }
            }

            // Rebinds views that already hold data so their badges change at once. Views that were
            // never bound have null data and are skipped.
            int itemCount = _scrollArea.GetItemCount();
            for (int i = 0; i < itemCount; i++)
            {
                LegacyUINumbersExchangeBonusItem item = _scrollArea.GetItem(i);
                var data = item.data;
                if (data != null)
                {
                    item.SetData(data, _message);
                }
            }
        }

        /// <summary>
        /// Sums the values of entries of the given type in list order, stopping at the first
        /// unreached entry. For example, reached entries at 10 worth +5 and +3, followed by an
        /// unreached one at 20, give 8. Header entries have type None and value 0, so asking for
        /// None returns 0.
        /// </summary>
        public int GetBonusEffectValue(NumbersBonusEffectType type)
        {
            int soFarValue = 0;
            int dataCount = _scrollArea.GetDataCount();

            for (int i = 0; i < dataCount; i++)
            {
                UINumbersExchangeBonusItemData data = _scrollArea.GetData(i);
                // The scan stops at the first unreached entry, so a reached entry placed after an
                // unreached one is not counted.
                if (!data.isReach)
                {
                    // 達成していない物以降は見ない
                    break;
                }

                if (data.bonusType == type)
                {
                    soFarValue += data.value;
                }
            }

            return soFarValue;
        }

        /// <summary>
        /// showIndex picks a pooled view and allIndex picks the data entry shown in it.
        /// </summary>
        public void UpdateItem(int showIndex, int allIndex)
        {
            LegacyUINumbersExchangeBonusItem item = _scrollArea.GetItem(showIndex);
            UINumbersExchangeBonusItemData data = _scrollArea.GetData(allIndex);
            item.SetData(data, _message);
        }

        /// <summary>
        /// Pressing and releasing a row do nothing here.
        /// </summary>
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
        }

        /// <summary>
        /// Scroll position is reset to (0, 0) each time the window opens.
        /// </summary>
        public void StartOpenAnimation()
        {
            _animationObject.StartOpenAnimation();
            _scrollArea.SetScrollPosition(0f, 0f);
        }

        public void StartCloseAnimation()
        {
            _animationObject.StartCloseAnimation();
        }

        /// <summary>
        /// Reports whether the open or close animation is still running.
        /// </summary>
        public bool IsAnimation()
        {
            return _animationObject.IsAnimation();
        }
    }
}
