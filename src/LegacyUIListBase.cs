/*
 * Wraps a table view into a scrolling list that keeps its data (DATA) apart from the pooled row
 * items (ITEM). The list can also show scroll arrows, a scrollbar, an empty-list label, and slide
 * or zoom open and close animations. CreateScrollAreaObject builds the table view, arrows and
 * scrollbar, and it must run before any method that uses them. CreateMenuItems sets the pool size,
 * and after the data is filled in, InitList or InitListSpecify sizes the table, fills each visible
 * slot through UpdateItem and updateItemCallBack, and shows or hides the bar. Update,
 * UpdateAnimation and UpdateLoopAnimation each advance one step per call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// ITEM must derive from LegacyUITableViewItemBase; DATA has no constraint.
    /// </summary>
    public class LegacyUIListBase<DATA, ITEM> : LegacyUIObjectBase where ITEM : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Receives the pool slot index and the data index for one row; InitScrollObjects shows how
        /// both are derived.
        /// </summary>
        public delegate void UpdateItemCallback(int startIndex, int allIndex);

        protected const int ScrollbarWidth = 8; //スクロールバーの幅
        /// <summary>
        /// Set by CreateMenuItems. InitScrollObjects fills at most this many slots and uses this
        /// value as the modulus for slot indices.
        /// </summary>
        protected int showMenuNum; //生成しているメニューの数

        protected LegacyUITableView _scrollArea; //スクロールビュー
        protected LegacyUIScrollbar _scrollbar; //スクロールバー
        private LegacyUIScrollbar.ScrollDirection _scrollDirection;
        /// <summary>
        /// Set by SetReverseInitPosition and read only when InitScrollObjects runs, so it must be
        /// set before InitList.
        /// </summary>
        private bool isReverseInitPostion; //下から詰める
        protected CustomText _emptyListText; //空文字（必要なければnull)
        /// <summary>
        /// When this is null, the base UpdateItem does nothing.
        /// </summary>
        public UpdateItemCallback updateItemCallBack; //ScriptItemに内容を設定したら呼び出す

        
        private enum AnimationState
        {
            None,
            Open,
            Close,
        }


        private const float AnimArrowDelta = 5.0f;

        protected List<DATA> _dataList = new List<DATA>();
        protected List<ITEM> _itemList = new List<ITEM>();
        /// <summary>
        /// The default array holds two null slots. Real arrows exist only if arrows were visible
        /// when CreateScrollAreaObject ran. In horizontal lists, index 0 is the left arrow and
        /// index 1 the right.
        /// </summary>
        protected LegacyUIRawImage[] _scrollArrow = new LegacyUIRawImage[2]; // 0:UpArrow  1:DownArrow

        /// <summary>
        /// Starts at ScrollbarWidth and becomes 10 after SetScrollBarImproveImage; every later size
        /// call on the bar uses it as the bar's thickness.
        /// </summary>
        private float _scrollBarWidth = ScrollbarWidth;
        /// <summary>
        /// Extra outward push of the arrows, set by UpdateLoopAnimation: 5 at the start of a cycle,
        /// 0 at its end.
        /// </summary>
        private float _arrowAnimDelta;
        private float _arrowOffset;
        private bool _visibleArrow;
        private bool _visibleScrollbar;
        private float _scrollBarOffset;

        private AnimationType _animType;
        private AnimationState _animState;
        private Vector2 _animOffset;
        /// <summary>
        /// Rest position taken from SetPosition. Animations start or end there, and UpdateAnimation
        /// snaps back to it when an animation finishes.
        /// </summary>
        private Vector2 _rootPosition;
        private float _currentAnimTime;
        private float _animDuration;


        /// <summary>
        /// Arrows and scrollbar default to visible. SetVisibleArrow(false) must be called before
        /// CreateScrollAreaObject to keep the arrows from being created.
        /// </summary>
        public LegacyUIListBase(RectTransform parent, string name) : base(parent, name)
        {
            this._visibleArrow = true;
            this._visibleScrollbar = true;
        }


        public void CreateScrollAreaObject(int itemWidth, int itemHeight, int areaWidth, int areaHeight,
            LegacyUITableViewListener listener, LegacyUICreator uiCreator)
        {
            // Vertical scrolling is the default for this overload.
            CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, itemWidth, itemHeight, areaWidth,
                areaHeight, listener, uiCreator);
        }


        public void CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection scrollDirection, int itemWidth, int itemHeight, int areaWidth, int areaHeight, LegacyUITableViewListener listener, LegacyUICreator uiCreator)
        {
            this._scrollDirection = scrollDirection;

            //スクロールビュー
            GameObject obj = uiCreator.CreateTableView();
            // Passing false keeps the table view's local layout values as it moves under this
            // object.
            obj.transform.SetParent(this.gameObject.transform, false);
            this._scrollArea = obj.GetComponent<LegacyUITableView>();

            //スクロールビューの矢印
            if (this._visibleArrow)
            {
                this._scrollArrow = uiCreator.CreateScrollArrows(this.gameObject.transform, true);
                // For horizontal lists, the shared arrow graphics are rotated by 90 and 270
                // degrees.
                if (scrollDirection == LegacyUIScrollbar.ScrollDirection.Horizontal)
                {
                    this._scrollArrow[0].SetRotation(90);
                    this._scrollArrow[1].SetRotation(270);
                }
            }

            // スクロールバー
            this._scrollbar = new LegacyUIScrollbar(this.gameObject.transform, this._scrollDirection, uiCreator);
            // The bar starts hidden; InitScrollBar shows it once the content is longer than the
            // view.
            this._scrollbar.SetActive(false);

            // The bar's second size value is its length along the scroll axis: the area's height
            // for vertical lists and its width for horizontal ones.
            if (scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                this._scrollbar.SetSize(_scrollBarWidth, areaHeight);
            }
            else
            {
                this._scrollbar.SetSize(_scrollBarWidth, areaWidth);
            }

            this._scrollArea.SetItemSize(itemWidth, itemHeight);
            this._scrollArea.SetSize(areaWidth, areaHeight);

            //スクロールビューのリスナー設定
            this._scrollArea.SetTableViewListener(listener);

            // 矢印とスクロールバーの位置再設定
            SetScrollArrowPosition();
        }

        //長押しアクションを追加
        public void SetLongPressListener(UITableViewLongPressListener listener)
        {
            _scrollArea.SetLongPressListener(listener);
        }

        //アイテムの再利用のオンオフ
        public void SetReuse(bool b)
        {
            _scrollArea.SetReuse(b);
        }


        //アイテムをすべて削除
        public void ClearMenuItem()
        {
            _scrollArea.ClearItems();
            _itemList.Clear();
        }


        //メニュー数を指定してアイテムを作成
        public virtual void CreateMenuItems(int num)
        {
            // This virtual base version only records the pool size and empties the table and the
            // item list; InitList has to follow for slots to be filled.
            showMenuNum = num;

            //リストのアイテムをクリア
            _scrollArea.ClearItems();
            _itemList.Clear();
        }

        public override void Destroy()
        {
            // Table items are cleared first, then the whole object is destroyed immediately,
            // within the same frame.
            this._scrollArea.ClearItems();
            GameObject.DestroyImmediate(gameObject);
        }


        public virtual void Update()
        {
            // Arrows and bar track the scroll position only while the content is longer than the
            // view; otherwise both arrows are hidden. The bar is fed the content's anchored
            // position, not the 0-to-1 value used for the arrows, and its visibility is decided by
            // InitScrollBar rather than here.
            if (this._scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                if (this._scrollArea.GetContentSize().y > this._scrollArea.GetSize().y)
                {
                    //矢印
                    if (this._visibleArrow)
                    {
                        //上矢印
                        if (this._scrollArea.GetScrollPosition().y >= 1.0f)
                        {
                            _scrollArrow[0].SetActive(false);
                        }
                        else
                        {
                            _scrollArrow[0].SetActive(true);
                        }

                        //下矢印
                        if (this._scrollArea.GetScrollPosition().y <= 0.0f)
                        {
                            _scrollArrow[1].SetActive(false);
                        }
                        else
                        {
                            _scrollArrow[1].SetActive(true);
                        }
                    }

                    //バー
                    this._scrollbar.SetScrollPosition(this._scrollArea.GetContentRectTransform().anchoredPosition.y);
                }
                else
                {
                    if (this._visibleArrow)
                    {
                        //矢印（スクロールしなくて良い場合は非表示）
                        _scrollArrow[0].SetActive(false);
                        _scrollArrow[1].SetActive(false);
                    }
                }
            }
            else
            {
                if (this._scrollArea.GetContentSize().x > this._scrollArea.GetSize().x)
                {
                    //矢印
                    if (this._visibleArrow)
                    {
                        //右矢印
                        if (this._scrollArea.GetScrollPosition().x >= 1.0f)
                        {
                            _scrollArrow[1].SetActive(false);
                        }
                        else
                        {
                            _scrollArrow[1].SetActive(true);
                        }

                        //左矢印
                        if (this._scrollArea.GetScrollPosition().x <= 0.0f)
                        {
                            _scrollArrow[0].SetActive(false);
                        }
                        else
                        {
                            _scrollArrow[0].SetActive(true);
                        }
                    }

                    //バー
                    this._scrollbar.SetScrollPosition(this._scrollArea.GetContentRectTransform().anchoredPosition.x);
                }
                else
                {
                    if (this._visibleArrow)
                    {
                        //矢印（スクロールしなくて良い場合は非表示）
                        _scrollArrow[0].SetActive(false);
                        _scrollArrow[1].SetActive(false);
                    }
                }
            }
        }

        public override void SetSize(float width, float height)
        {
            base.SetSize(width, height);
        }

        public override void SetPosition(float x, float y)
        {
            base.SetPosition(x, y);
            // Stored as the animations' rest position before the arrows and bar are repositioned.
            _rootPosition = new Vector2(x, y);
            LocateObjects();
        }

        /// <summary>
        /// Virtual hook run after every SetPosition and UpdateLoopAnimation call. An override that
        /// does not call SetScrollArrowPosition leaves the arrows and bar where they were.
        /// </summary>
        protected virtual void LocateObjects()
        {
            SetScrollArrowPosition();
        }

        public override void SetActive(bool b)
        {
            base.SetActive(b);
            // The arrows get their own active flag. Until the next Update runs, showing the list
            // shows both arrows, even when the list is at an end.
            if (_visibleArrow)
            {
                for (int i = 0; i < _scrollArrow.Length; i++)
                {
                    this._scrollArrow[i].SetActive(b);
                }
            }
        }

        public override void SetEnableControl(bool b)
        {
            // Forwards to the table view's control flag, whereas SetEnableControlTableView
            // switches off the table view component itself.
            _scrollArea.SetEnableControl(b);
        }

        // すべてのイベント受信をストップさせる
        public void SetEnableControlTableView(bool b)
        {
            _scrollArea.enabled = b;
        }

        /// <summary>
        /// 画面遷移前のスクロール位置記憶
        /// </summary>
        public void SetPrevScrollPosition()
        {
            _scrollArea.SetPrevScrollPosition();
        }


        /// <summary>
        /// 下から詰める
        /// </summary>
        /// <param name="b"></param>
        public void SetReverseInitPosition(bool b)
        {
            isReverseInitPostion = b;
        }

        #region Data

        public void ClearData()
        {
            _dataList.Clear();
        }

        public void SetData(List<DATA> dataList)
        {
            // Stores the caller's list itself, not a copy, so later changes to it, and ClearData,
            // affect both sides.
            _dataList = dataList;
        }

        public void AddData(DATA data)
        {
            _dataList.Add(data);
        }

        public void RemoveData(int index)
        {
            // RemoveAt throws when the index is outside the list; rows already filled are not
            // refreshed here.
            _dataList.RemoveAt(index);
        }

        public int GetDataCount()
        {
            return _dataList.Count;
        }

        public DATA GetData(int index)
        {
            return _dataList[index];
        }

        public void SortData(Comparison<DATA> sort)
        {
            _dataList.Sort(sort);
        }

        #endregion Data

        #region Item

        public ITEM GetItem(int index)
        {
            return _itemList[index];
        }

        public int GetItemCount()
        {
            return _itemList.Count;
        }

        public void AddItem(ITEM item)
        {
            _itemList.Add(item);
        }
        
        /// <summary>
        /// Unlike AddItem, this also hands the item to the table view.
        /// </summary>
        public void AddScrollItem(ITEM item)
        {
            this._scrollArea.AddItem(item);
            _itemList.Add(item);
        }
        #endregion Item

        /// <summary>
        /// スクロール領域（コンテンツ）の取得
        /// </summary>
        public RectTransform GetContentRectTransform()
        {
            return this._scrollArea.GetContentRectTransform();
        }

        //リストを初期化（リスト一覧時はサイズが勝手に決まる）
        public virtual void InitList()
        {
            // One column with one row per data entry; for example, 12 entries give a 1 x 12 grid.
            this.InitList(1, _dataList.Count, _dataList.Count);
        }

        public virtual void InitListHorizontal()
        {
            // One row with one column per entry, for horizontal lists.
            this.InitList(_dataList.Count, 1, _dataList.Count);
        }

        //スクロールビューの表示する行列数の指定
        public void InitList(int column, int row, int dataNum)
        {
            //スクロールビュー
            this._scrollArea.Init(column, row, dataNum);
            // Slots are filled and the bar is sized only after the table has been initialised with
            // the new counts.
            this.InitScrollObjects();
        }

        public void InitListSpecify()
        {
            this._scrollArea.Init(this._dataList.Count);
            this.InitScrollObjects();
        }

        public void InitScrollBar()
        {
            // With the bar turned off, this also skips hiding the arrows for short content,
            // although Update still hides them on each call.
            if (_visibleScrollbar == false)
            {
                return;
            }

            //リストの大きさが可変
            if (_scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                // Content no longer than the view needs no scrolling, so the arrows and bar are
                // hidden. Otherwise the bar is shown and given the view and content lengths, for
                // example 400 and 1000.
                if (this._scrollArea.GetSize().y >= this._scrollArea.GetContentSize().y)
                {
                    if (this._visibleArrow)
                    {
                        //矢印（スクロールしなくて良い場合は非表示）
                        _scrollArrow[0].SetActive(false);
                        _scrollArrow[1].SetActive(false);
                    }

                    //バー（スクロールしなくて良い場合は非表示）
                    this._scrollbar.SetActive(false);
                }
                else
                {
                    //バー
                    this._scrollbar.SetActive(true);
                    this._scrollbar.SetScrollAreaSize(this._scrollArea.GetSize().y, this._scrollArea.GetContentSize().y);
                }
            }
            else
            {
                if (this._scrollArea.GetSize().x >= this._scrollArea.GetContentSize().x)
                {
                    if (this._visibleArrow)
                    {
                        //矢印（スクロールしなくて良い場合は非表示）
                        _scrollArrow[0].SetActive(false);
                        _scrollArrow[1].SetActive(false);
                    }

                    //バー（スクロールしなくて良い場合は非表示）
                    this._scrollbar.SetActive(false);
                }
                else
                {
                    //バー
                    this._scrollbar.SetActive(true);
                    this._scrollbar.SetScrollAreaSize(this._scrollArea.GetSize().x, this._scrollArea.GetContentSize().x);
                }
            }
        }

        //スクロールビューのオブジェクトの初期化
        private void InitScrollObjects()
        {
            // Data index of the first filled slot: normally 0, and with reverse filling the count
            // minus the pool size, floored at 0. Example: 10 entries and a pool of 4 give 6, so
            // entries 6 to 9 are filled; 3 entries and a pool of 4 give 0.
            int startIndex = 0;
            //下から要素を追加する。
            if (isReverseInitPostion)
            {
                startIndex = Mathf.Max(_dataList.Count - showMenuNum, 0);
            }

            // The loop runs at most showMenuNum times and stops early when the data runs out. With
            // showMenuNum 0 it never runs, so the modulo below is never by zero.
            for (int i = 0; i < showMenuNum; ++i)
            {
                //_dataListの数を超えない数にしておく
                if (i >= _dataList.Count)
                {
                    break;
                }

                int newAllIndex = startIndex + i;
                // The slot index wraps around the pool from the table's current start index; for
                // example, a start index of 2 and a pool of 4 give slots 2, 3, 0 and 1.
                int newStartIndex = (this._scrollArea.GetStartIndex() + i) % showMenuNum;
                this.UpdateItem(newStartIndex, newAllIndex);
            }

            if (isReverseInitPostion)
            {
                // For reverse filling, the table is told which data index comes first and is then
                // scrolled to its end.
                this._scrollArea.SetViewIndex(startIndex);
                SetScrollPositionLast();
            }

            //リストの大きさが可変
            this.InitScrollBar();
        }


        /// <summary>
        /// スクロール領域のサイズを取得
        /// </summary>
        public Vector2 GetScrollAreaSize()
        {
            return this._scrollArea.GetSize();
        }


        public void SetContentSize(float contentWidth, float contentHeight)
        {
            // After the content is resized, the bar is resynced with the new content length along
            // the scroll axis.
            this._scrollArea.SetContentSize(contentWidth, contentHeight);
            if (this._scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                this._scrollbar.SetScrollAreaSize(this._scrollArea.GetSize().y,
                    this._scrollArea.GetContentSize().y);
            }
            else
            {
                this._scrollbar.SetScrollAreaSize(this._scrollArea.GetSize().x,
                    this._scrollArea.GetContentSize().x);
            }
        }

        /// <summary>
        /// 見えてるスクロール領域のサイズ指定
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetScrollAreaSize(float width, float height)
        {
            // Only the table view changes here; the scrollbar's length and proportions stay as
            // they were, unlike in SetScrollAreaAndScrollbarSize.
            this._scrollArea.SetSize(width, height);
        }


        /// <summary>
        /// 見えてるスクロール領域とスクロールバーのサイズ指定
        /// </summary>
        public void SetScrollAreaAndScrollbarSize(float areaWidth, float areaHeight)
        {
            // The bar is sized from the area values passed in, so it does not depend on the table
            // view being resized first.
            if (this._scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                this._scrollbar.SetSize(_scrollBarWidth, areaHeight);
                this._scrollbar.SetScrollAreaSize(areaHeight, this._scrollArea.GetContentSize().y);
            }
            else
            {
                this._scrollbar.SetSize(_scrollBarWidth, areaWidth);
                this._scrollbar.SetScrollAreaSize(areaWidth, this._scrollArea.GetContentSize().x);
            }

            this._scrollArea.SetSize(areaWidth, areaHeight);
        }


        /// <summary>
        /// スクロールバーサイズ指定
        /// </summary>
        public void SetScrollbarSize(float length)
        {
            // Only the bar's length changes; its proportions still come from the table view's
            // current size and content.
            if (this._scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                this._scrollbar.SetSize(_scrollBarWidth, length);
                this._scrollbar.SetScrollAreaSize(this._scrollArea.GetSize().y, this._scrollArea.GetContentSize().y);
            }
            else
            {
                this._scrollbar.SetSize(_scrollBarWidth, length);
                this._scrollbar.SetScrollAreaSize(this._scrollArea.GetSize().x, this._scrollArea.GetContentSize().x);
            }
        }


        /// <summary>
        /// コンテンツのサイズを取得
        /// </summary>
        public Vector2 GetContentSize()
        {
            return this._scrollArea.GetContentSize();
        }


        public virtual void UpdateItem(int startIndex, int allIndex)
        {
            if (updateItemCallBack != null)
            {
                updateItemCallBack.Invoke(startIndex, allIndex);
            }
        }


        /// <summary>
        /// データが空のときに表示する
        /// </summary>
        /// <param name="text">テキスト</param>
        public void ShowEmptyText(string text, LegacyUICreator uiCreator)
        {
            // The choice uses the data count at the time of the call, so the method has to be
            // called again after the data changes.
            if (_dataList.Count > 0)
            {
                if (this._emptyListText != null)
                {
                    this._emptyListText.gameObject.SetActive(false);
                }
            }
            else
            {
                // The label is created once and then reused. It sits inside the scroll area,
                // anchored at the center and shifted by (50, -50).
                if (this._emptyListText == null)
                {
                    this._emptyListText = uiCreator.CreateText();
                    this._emptyListText.rectTransform.SetAnchor(RectTransformAnchor.Center);
                    this._emptyListText.alignment = TextAnchor.UpperLeft;
                    this._emptyListText.transform.SetParent(this._scrollArea.transform, false);
                    this._emptyListText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                    this._emptyListText.SetFontSize(22);
                    this._emptyListText.rectTransform.anchoredPosition = new Vector2(50, -50);
                }

                this._emptyListText.text = text;
                this._emptyListText.gameObject.SetActive(true);
            }
        }


        //スクロールポジション設定(200, 200とか入れてリストの中心とりたいときもある）
        public void SetScrollPosition(float x, float y)
        {
            this._scrollArea.SetScrollPosition(x, y);
        }

        //スクロールの向きを変更
        public void SetScrollDirection(LegacyUITableView.ScrollDirection scrollDirection)
        {
            _scrollArea.SetScrollDirection(scrollDirection);
        }


        public void SetScrollAreaEnabled(bool b)
        {
            _scrollArea.SetScrollAreaEnabled(b);
        }


        public void SetArrowOffset(float offset)
        {
            // Extra gap between the area's edge and each arrow; it takes effect the next time the
            // arrows are positioned, for example on SetPosition.
            _arrowOffset = offset;
        }

        /// <summary>
        /// スクロール矢印を有効にするかどうか
        /// </summary>
        public void SetVisibleArrow(bool b)
        {
            _visibleArrow = b;
            // Before CreateScrollAreaObject runs, there is nothing to position, so only the flag
            // is stored.
            if (this._scrollArea != null)
            {
                SetScrollArrowPosition();
            }
        }


        /// <summary>
        /// スクロールバーを有効にするか
        /// </summary>
        public void SetVisibleScrollbar(bool b)
        {
            _visibleScrollbar = b;
            if (_scrollbar != null)
            {
                // This applies at once, whether or not the content needs scrolling; InitScrollBar
                // later recomputes the bar's visibility while the bar is enabled.
                _scrollbar.SetActive(_visibleScrollbar);
            }
        }


        /// <summary>
        ///アイテム間の隙間
        /// </summary>
        public void SetPadding(float x, float y)
        {
            _scrollArea.SetPadding(x, y);
        }


        public void SetScrollBarOffset(float offset)
        {
            // Moves the bar from its default spot on the next SetScrollArrowPosition: along x for
            // vertical lists and along y for horizontal ones.
            _scrollBarOffset = offset;
        }

        /// <summary>
        /// スクロールバー変更
        /// </summary>
        public void SetScrollBarImproveImage()
        {
            // Widens the bar to 10 and keeps its current length; the bar must already exist.
            _scrollBarWidth = 10;
            _scrollbar.SetImproveImage();
            _scrollbar.SetSize(_scrollBarWidth, _scrollbar.GetSize().y);
        }


        /// <summary>
        /// 末尾にスクロールポジションを設定。下から要素を追加する
        /// </summary>
        private void SetScrollPositionLast()
        {
            // Offset that brings the end of the content into view: the content length minus the
            // view length, or 0 when the content fits. Example: content 1000 and view 400 give
            // 600.
            float scrollPosition = 0;

            if (this._scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                if (this._scrollArea.GetContentSize().y >= this._scrollArea.GetSize().y)
                {
                    scrollPosition = this._scrollArea.GetContentSize().y - this._scrollArea.GetSize().y;
                }

                this._scrollArea.SetScrollPosition(0, scrollPosition);
            }
            else
            {
                if (this._scrollArea.GetContentSize().x >= this._scrollArea.GetSize().x)
                {
                    scrollPosition = this._scrollArea.GetContentSize().x - this._scrollArea.GetSize().x;
                }

                this._scrollArea.SetScrollPosition(scrollPosition, 0);
            }
        }

        /// <summary>
        /// The bar is placed beside the area with a 2-unit gap: to the right for vertical lists and
        /// below for horizontal ones, where its x size serves as the thickness.
        /// </summary>
        private void SetScrollArrowPosition()
        {
            //矢印
            if (this._scrollDirection == LegacyUIScrollbar.ScrollDirection.Vertical)
            {
                //矢印
                if (this._visibleArrow)
                {
                    // Each arrow sits just outside the area's edge, at half the area plus half the
                    // arrow, plus the fixed offset and the loop delta. Example: an area 400 tall,
                    // an arrow 20 tall, offset 0 and delta 5 give y values of 215 and -215.
                    _scrollArrow[0].SetPosition(0, this._scrollArea.GetSize().y / 2 + _scrollArrow[0].GetSize().y / 2 + this._arrowOffset + _arrowAnimDelta);
                    _scrollArrow[1].SetPosition(0, -(this._scrollArea.GetSize().y / 2 + _scrollArrow[1].GetSize().y / 2) - this._arrowOffset - _arrowAnimDelta);
                }
                
                //バー
                this._scrollbar.SetPosition(this._scrollArea.GetSize().x / 2 + this._scrollbar.GetSize().x / 2 + 2 + this._scrollBarOffset, 0);
            }
            else
            {
                //矢印
                if (this._visibleArrow)
                {
                    // Horizontal mirror of the case above: index 0 goes left of the area and index
                    // 1 right of it.
                    _scrollArrow[0].SetPosition(-(this._scrollArea.GetSize().x / 2 + _scrollArrow[0].GetSize().x / 2) - this._arrowOffset - _arrowAnimDelta, 0);
                    _scrollArrow[1].SetPosition(this._scrollArea.GetSize().x / 2 + _scrollArrow[1].GetSize().x / 2 + this._arrowOffset + _arrowAnimDelta, 0);
                }
                
                //バー
                this._scrollbar.SetPosition(0, -(this._scrollArea.GetSize().y / 2 + this._scrollbar.GetSize().x / 2 + 2) + this._scrollBarOffset);
            }
        }

        public virtual void StartOpenAnimation() //アニメーションオープン
        {
            // Opening starts displaced by the offset, with input blocked and the list shown.
            // UpdateAnimation brings the list home over 0.2 seconds and re-enables control at the
            // end.
            this._animState = AnimationState.Open;
            this._currentAnimTime = 0;
            this._animDuration = 0.2f;
            SetAnimOffset();
            this._rectTransform.anchoredPosition = this._rootPosition + this._animOffset;
            SetEnableControl(false);
            SetActive(true);
        }


        public virtual void StartCloseAnimation() //アニメーションクローズ
        {
            // Closing starts from the rest position with input blocked. UpdateAnimation moves the
            // list out over 0.15 seconds and deactivates it at the end.
            this._animState = AnimationState.Close;
            this._currentAnimTime = 0;
            this._animDuration = 0.15f;
            SetAnimOffset();
            this._rectTransform.anchoredPosition = this._rootPosition;
            SetEnableControl(false);
        }


        protected virtual void SetAnimOffset() //アニメーションのオフセット
        {
            // Each offset is one full list width or height in the named direction. Zoom has no
            // case, so in this base version it keeps whatever offset was set before, for example
            // by SetAnimationOffset.
            switch (this._animType)
            {
                case AnimationType.Left:
                    this._animOffset = new Vector2(-this.GetSize().x, 0);
                    break;
                case AnimationType.Right:
                    this._animOffset = new Vector2(this.GetSize().x, 0);
                    break;
                case AnimationType.Top:
                    this._animOffset = new Vector2(0, this.GetSize().y);
                    break;
                case AnimationType.Bottom:
                    this._animOffset = new Vector2(0, -this.GetSize().y);
                    break;
            }
        }

        public void SetAnimationOffset(Vector2 offset)
        {
            // For the four directional types, the next StartOpenAnimation or StartCloseAnimation
            // overwrites this value through SetAnimOffset.
            this._animOffset = offset;
        }

        public void SetAnimationType(AnimationType animType)
        {
            this._animType = animType;
        }


        public AnimationType GetAnimationType()
        {
            return _animType;
        }


        public bool IsAnimation()
        {
            return !(this._animState == AnimationState.None);
        }


        public void UpdateAnimation() //アニメーション更新
        {
            if (this._animState == AnimationState.None)
            {
                return;
            }

            // t is the elapsed share of the duration, clamped to 1; for example, 0.1 s into a 0.2
            // s open gives 0.5.
            this._currentAnimTime += Time.deltaTime;
            var t = this._currentAnimTime / this._animDuration;
            if (t > 1)
            {
                t = 1;
            }

            switch (this._animState)
            {
                case AnimationState.Open:
                    this.UpdateOpenAnimation(t);
                    break;
                case AnimationState.Close:
                    this.UpdateCloseAnimation(t);
                    break;
            }

            // When an open finishes, control is re-enabled, and when a close finishes, the list is
            // hidden. Either way the position snaps to the rest point and the state returns to
            // None, which makes IsAnimation false.
            if (this._currentAnimTime >= this._animDuration)
            {
                if (this._animState == AnimationState.Open)
                {
                    SetEnableControl(true);
                }
                else
                {
                    SetActive(false);
                }

                this._rectTransform.anchoredPosition = this._rootPosition;
                this._animState = AnimationState.None;
            }
        }


        /// <summary>
        /// OpenAnimationのアップデート
        /// </summary>
        private void UpdateOpenAnimation(float t)
        {
            switch (this._animType)
            {
                case AnimationType.Zoom:
                    // Zoom scales from 0 to 1 instead of moving, while the other types slide from
                    // the displaced point to the rest position; both are eased by QuadEaseOut.
                    var scale = MathHelper.Lerp(0, 1, EaseHelper.QuadEaseOut(t));
                    this._rectTransform.localScale = new Vector3(scale, scale, 1);
                    break;
                default:
                    this._rectTransform.anchoredPosition = MathHelper.Lerp(
                        this._rootPosition + this._animOffset, this._rootPosition,
                        EaseHelper.QuadEaseOut(t));
                    break;
            }
        }

        /// <summary>
        /// CloseAnimationのアップデート
        /// </summary>
        private void UpdateCloseAnimation(float t)
        {
            switch (this._animType)
            {
                case AnimationType.Zoom:
                    // The reverse of opening: scale goes from 1 to 0, or the list slides from rest
                    // to the displaced point.
                    var scale = MathHelper.Lerp(1f, 0, EaseHelper.QuadEaseOut(t));
                    this._rectTransform.localScale = new Vector3(scale, scale, 1);
                    break;
                default:
                    this._rectTransform.anchoredPosition = MathHelper.Lerp(this._rootPosition,
                        this._rootPosition + this._animOffset, EaseHelper.QuadEaseOut(t));
                    break;
            }
        }


        public void UpdateLoopAnimation(float t) //ループアニメーション更新
        {
            // The caller supplies t. The arrows are pushed out 5 units at t 0 and return to their
            // base spot at t 1, then LocateObjects repositions them.
            this._arrowAnimDelta = MathHelper.Lerp(AnimArrowDelta, 0, EaseHelper.QuadEaseOut(t));
            this.LocateObjects();
        }


        /// <summary>
        /// The first four types slide the list by its own size in that direction; Zoom scales the
        /// list instead.
        /// </summary>
        public enum AnimationType
        {
            Left,
            Right,
            Top,
            Bottom,
            Zoom,
        }
    }
}
