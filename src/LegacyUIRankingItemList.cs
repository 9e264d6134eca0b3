/*
 * Shows a vertical, scrollable list of ranking rows using a fixed pool of nine row views that the
 * table view reuses as the user scrolls. The constructor builds the table view, two arrow images
 * and a scrollbar under the given parent, then creates the row pool. The owner then sets the size
 * and position, fills rankingItemDataList and calls UpdateItemList to bind rows. The class
 * registers itself as the table view's listener and passes row updates and pointer events on to
 * whatever listener was set with SetTableViewListener. Update has to be called each frame to keep
 * the arrows and scrollbar in step with the scroll position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro
{
    public class LegacyUIRankingItemList : LegacyUITableViewListener
    {
        /// <summary>
        /// Size of the row pool; CreateList also binds at most this many rows at once, and pool
        /// slot indexes wrap modulo this value.
        /// </summary>
        private const int ShowMenuNum = 9;

        //==============================
        private LegacyUITableView _scrollArea;                    // スクロール領域.
        private LegacyUIScrollbar _scrollbar;                     // スクロールバー.
        private RectTransform _rectTransform;                     // UI.
        private LegacyUIRawImage _scrollUpperArrowImage;         // ●スクロール可能であることを示すための矢印UI.
        private LegacyUIRawImage _scrollLowerArrowImage;         // ●スクロール可能であることを示すための矢印UI.
        /// <summary>
        /// One view per pool slot, in creation order; the view at index 0 is the template that
        /// every later view is cloned from.
        /// </summary>
        private List<LegacyUIRankingItem> _itemList = new List<LegacyUIRankingItem>();     // 各メニュー項目.
        private FieldMessageResource _message;                    // メッセージリソース.
        //==============================
        private LegacyUITableViewListener _listener;
        /// <summary>
        /// Rows to display; callers fill it through rankingItemDataList, and CreateList and
        /// MoveCenterByLineNumber read it.
        /// </summary>
        private List<RankingPointData> _dataList = new List<RankingPointData>();

        /// <summary>
        /// Order matters here: the table view gets its 448 by 80 item size and this object as
        /// listener before CreateMenuItems adds rows to its content. Both arrows start hidden, and
        /// only UpdateScrollArea shows them later.
        /// </summary>
        public LegacyUIRankingItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
        {
            _message = message;

            // ランキング項目の作成.
            // ユーザインターフェイス.
            var texture = UIResource.getResource(UIPreset.GetCommonTexture());
            var list = uiCreator.CreateTableView();
            list.transform.SetParent(parent, false);
            _rectTransform = list.transform as RectTransform;

            _scrollArea = list.GetComponent<LegacyUITableView>();
            _scrollArea.SetScrollDirection(LegacyUITableView.ScrollDirection.Vertical);
            _scrollArea.SetItemSize(448, 80);
            _scrollArea.SetTableViewListener(this);

            // 矢印.
            _scrollUpperArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _scrollUpperArrowImage.SetParent(parent);
            _scrollUpperArrowImage.SetAnchor(RectTransformAnchor.Center);
            _scrollUpperArrowImage.SetImage(texture);
            _scrollUpperArrowImage.SetUVPixel(496, 16, 16, 8);
            _scrollUpperArrowImage.SetSize(16, 8);
            _scrollUpperArrowImage.SetActive(false);
            _scrollLowerArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _scrollLowerArrowImage.SetParent(parent);
            _scrollLowerArrowImage.SetAnchor(RectTransformAnchor.Center);
            _scrollLowerArrowImage.SetImage(texture);
            // The lower arrow uses the same texture region as the upper one and is turned 180
            // degrees so it points down.
            _scrollLowerArrowImage.SetRotation(180);
            _scrollLowerArrowImage.SetUVPixel(496, 16, 16, 8);
            _scrollLowerArrowImage.SetSize(16, 8);
            _scrollLowerArrowImage.SetActive(false);
            _scrollbar = new LegacyUIScrollbar(parent, LegacyUIScrollbar.ScrollDirection.Vertical, uiCreator);

            CreateMenuItems(ShowMenuNum, uiCreator);
        }

        /// <summary>
        /// Tears down the UI objects this list created, including the root table view object, both
        /// arrows and the scrollbar, and drops the listener so no further callbacks reach it.
        /// </summary>
        public void Destroy()
        {
            _scrollArea.ClearItems();

            // UIの削除.
            if (_rectTransform != null)
            {
                Object.DestroyImmediate(_rectTransform.gameObject);
                _rectTransform = null;
            }
            if (_scrollUpperArrowImage != null)
            {
                _scrollUpperArrowImage.Destroy();
                _scrollUpperArrowImage = null;
            }
            if (_scrollLowerArrowImage != null)
            {
                _scrollLowerArrowImage.Destroy();
                _scrollLowerArrowImage = null;
            }
            if (_scrollbar != null)
            {
                _scrollbar.Destroy();
                _scrollbar = null;
            }

            _listener = null;
        }

        /// 状態更新.
        public void Update()
        {
            // スクロールエリアの更新.
            UpdateScrollArea();
        }	//  void Update().

        /// <summary>
        /// Rebinds the visible rows from the current contents of rankingItemDataList, so call it
        /// after changing that list.
        /// </summary>
        public void UpdateItemList()
        {
            CreateList();
        }

        /// <summary>
        /// Scrolls so the first row whose LineNumber matches sits in the middle of the viewport,
        /// keeping the target between offset and the last scrollable position minus offset. Rows
        /// are 80 high, so with a 400-high area and the match at index 10, centerY = (400 - 80) / 2
        /// = 160 and the target is 10 * 80 - 160 = 640. If no row matches, nothing moves.
        /// </summary>
        public void MoveCenterByLineNumber(int lineNumber, float offset)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                var data = _dataList[i];
                if (data.LineNumber == lineNumber)
                {
                    var centerY = (_scrollArea.GetSize().y - 80f) * 0.5f;
                    var positionY = Mathf.Clamp(i * 80 - centerY, offset, _dataList.Count * 80 - _scrollArea.GetSize().y - offset);
                    _scrollArea.SetScrollPosition(0f, positionY);
                    break;
                }
            }
        }

        /// スクロールエリアの位置設定.
        public void SetScrollAreaPosition(float x, float y)
        {
            // スクロールエリアの位置設定.
            _scrollArea.SetPosition(x, y);
            // 矢印.
            _scrollUpperArrowImage.SetPosition(
                    _scrollArea.GetPosition().x,
                    _scrollArea.GetPosition().y + ((_scrollArea.GetSize().y / 2.0f) + (_scrollUpperArrowImage.GetSize().y / 2.0f)));
            // Each arrow's center is placed half the area height plus half its own height from the
            // area center, so the arrow sits just outside the top or bottom edge and touches it.
            // The scrollbar goes to the right of the area with a 2-unit gap. All of this reads
            // GetSize, so set the sizes through SetScrollAreaAndScrollbarSize before calling this.
            _scrollLowerArrowImage.SetPosition(
                    _scrollArea.GetPosition().x,
                    _scrollArea.GetPosition().y - ((_scrollArea.GetSize().y / 2.0f) + (_scrollLowerArrowImage.GetSize().y / 2.0f)));
            // スクロールバーの位置設定.
            _scrollbar.SetPosition(
                    _scrollArea.GetPosition().x + (_scrollArea.GetSize().x / 2.0f + _scrollbar.GetSize().x / 2.0f + 2.0f),
                    _scrollArea.GetPosition().y);
        }	//  void SetScrollAreaPosition().

        /// スクロール領域の幅,高さ，スクロールバーの高さを指定.
        /// <param name="areaWidth">領域幅.</param>
        /// <param name="areaHeight">領域高さ.</param>
        public void SetScrollAreaAndScrollbarSize(float areaWidth, float areaHeight)
        {
            // The scrollbar is always 8 wide and as tall as the area.
            _scrollbar.SetSize(8.0f, areaHeight);
            _scrollArea.SetSize(areaWidth, areaHeight);
        }	//  void SetScrollAreaAndScrollbarSize.

        // スクロール領域の取得.
        public LegacyUITableView scrollView
        {
            get { return _scrollArea; }
        }
        // スクロールバーの取得.
        public LegacyUIScrollbar itemScrollBar
        {
            get { return _scrollbar; }
        }
        // スクロール矢印UIの取得.
        public LegacyUIRawImage upperArrowImage
        {
            get { return _scrollUpperArrowImage; }
        }
        // スクロール矢印UIの取得.
        public LegacyUIRawImage lowerArrowImage
        {
            get { return _scrollLowerArrowImage; }
        }
        // メニューの項目リストの取得.
        public List<LegacyUIRankingItem> itemList
        {
            get { return _itemList; }
        }
        // ランキング項目リストの取得.
        public List<RankingPointData> rankingItemDataList
        {
            get { return _dataList; }
        }

        //============================================================
        // override
        //============================================================
        public void UpdateItem(int startIndex, int allIndex)
        {
            // Each callback is forwarded unchanged, and it is dropped while no listener is set.
            if (_listener != null)
            {
                _listener.UpdateItem(startIndex, allIndex);
            }
        }
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
            if (_listener != null)
            {
                _listener.OnPointerDown(e, viewIndex);
            }
        }
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            if (_listener != null)
            {
                _listener.OnPointerUp(e, viewIndex);
            }
        }

        public void SetTableViewListener(LegacyUITableViewListener listener)
        {
            _listener = listener;
        }

        /// メニューの項目の作成.
        private void CreateMenuItems(int num, LegacyUICreator uiCreator)
        {
            _scrollArea.ClearItems();

            _itemList.Clear();
            // Rows are parented to the table view's content transform so they move with the
            // scrolling.
            RectTransform parent = _scrollArea.GetContentRectTransform();
            // 1つ目作成.
            for (int i = 0; i < num; i++)
            {
                LegacyUIRankingItem newMenu;
                // Only the first row builds its child objects from scratch. Every later row clones
                // that first row's GameObject and wraps the copy, so _itemList[0] must already
                // exist once i is 1 or more.
                if (i < 1)
                {
                    newMenu = new LegacyUIRankingItem(parent, _message);
                    newMenu.CreateObjects(uiCreator);
                }
                else
                {
                    GameObject parentObj = GameObject.Instantiate(_itemList[0].gameObject);
                    newMenu = new LegacyUIRankingItem(_message);
                    newMenu.Duplicate(parent, parentObj);
                }
                _scrollArea.AddItem(newMenu);
                _itemList.Add(newMenu);
            }
        }

        /// 選択アイテムリストの初期化.
        private void CreateList()
        {
            // Resets the table view for the current data count before any row is bound.
            _scrollArea.Init(1, _dataList.Count);

            for (int i = 0; i < ShowMenuNum; i++)
            {
                if (i >= _dataList.Count)
                {
                    break;
                }
                int startIndex = i;
                // The first argument is the pool slot, which wraps modulo ShowMenuNum starting
                // from the table view's start index; the second is the data index. With start
                // index 7 and i = 3, the slot is (7 + 3) % 9 = 1. The loop stops early when there
                // are fewer than nine data rows.
                int allIndex = (_scrollArea.GetStartIndex() + i) % ShowMenuNum;
                UpdateItem(allIndex, startIndex);
            }
            InitScrollBar();
        }

        /// スクロールバーの初期化.
        private void InitScrollBar()
        {
            // When the content fits in the viewport, both arrows and the scrollbar are hidden.
            // Otherwise only the scrollbar is shown and given the viewport and content heights,
            // and the arrows are left to UpdateScrollArea.
            if (_scrollArea.GetSize().y >= _scrollArea.GetContentSize().y)
            {
                _scrollUpperArrowImage.SetActive(false);
                _scrollLowerArrowImage.SetActive(false);
                _scrollbar.SetActive(false);
            }
            else
            {
                _scrollbar.SetActive(true);
                _scrollbar.SetScrollAreaSize(_scrollArea.GetSize().y, _scrollArea.GetContentSize().y);
            }
        }

        /// スクロールエリアの更新.
        private void UpdateScrollArea()
        {
            // スクロール領域が表示範囲以上であるとき，スクロールバー表示.
            if (_scrollArea.GetContentSize().y > _scrollArea.GetSize().y)
            {
                // 上矢印.
                if (_scrollArea.GetScrollPosition().y >= 1.0f)
                {
                    // The upper arrow shows only while the scroll position y is below 1. When the
                    // content fits, nothing in this method runs, so the hidden state set by
                    // InitScrollBar stays.
                    _scrollUpperArrowImage.SetActive(false);
                }
                else
                {
                    _scrollUpperArrowImage.SetActive(true);
                }

                // 下矢印.
                if (_scrollArea.GetScrollPosition().y <= 0.0f)
                {
                    // The lower arrow shows only while y is above 0, so at y = 0 the upper arrow
                    // is visible and the lower one is hidden.
                    _scrollLowerArrowImage.SetActive(false);
                }
                else
                {
                    _scrollLowerArrowImage.SetActive(true);
                }

                // スクロールバーの座標の更新.
                _scrollbar.SetScrollPosition(_scrollArea.GetContentRectTransform().anchoredPosition.y);
            }
        }
    }
}
