/*
 * Wraps a fixed-size scroll view as a grid of equal cells: each item is placed at a cell centre in
 * the view's content and also recorded in a row-by-column array. The view's scroll size is set
 * equal to its area and its direction is set to Fix, so the content does not scroll. The panel
 * registers itself as the view's listener; on pointer up it plays a sound effect and calls the
 * selection callback of the first active item that reports a push. Items are found by itemId with
 * FindFirstItem or by cell with GetItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// 共通グリッドビュー
    /// </summary>
    public class LegacyUIRoomingGridPanel : LegacyUIObjectBase, LegacyUITableViewListener
    {
        // ライブラリの共通スクロールビュー
        private LegacyUIHVScrollView _gridView;
        /// <summary>
        /// Indexed as _itemGrid[row][column], with the row as the outer index.
        /// </summary>
        private LegacyUIRoomingViewItem[][] _itemGrid;

        // グリッド配分。アイテム配置の要素数
        private int _numColumn;
        private int _numRow;

        /// <summary>
        /// Cell size used by AddItem to place items and by CalcContentAreaSize.
        /// </summary>
        private Vector2 _gridItemSize;

        public LegacyUIRoomingGridPanel(RectTransform parent, float areaWidth, float areaHeight, int columnNum, int rowNum, float itemWidth, float itemHeight, LegacyUICreator uiCreator)
            : base(parent, "GridPanel")
        {
            this.SetAnchor(RectTransformAnchor.Center);

            this._gridItemSize.x = itemWidth;
            this._gridItemSize.y = itemHeight;

            // グリッドビュー
            this._gridView = RoomingUtility.instantiateHVScrollView(uiCreator, this.gameObject);
            this._gridView.SetScrollDirection(LegacyUIHVScrollView.ScrollDirection.Free);
            this._gridView.SetPosition(0.0f, -20.0f);
            this._gridView.SetSize(areaWidth, areaHeight);
            // Registers this panel so that its OnPointerUp and the other listener methods receive
            // the view's events.
            this._gridView.SetTableViewListener(this); // Listenerインターフェースを通して、コールバックされるようになる。

            this._gridView.SetScrollSize(areaWidth, areaHeight); // スクロールサイズは大きさが同じ（つまりスクロールできない）
            // Fix is applied after the sizes, replacing the Free direction set above.
            this._gridView.SetScrollDirection(LegacyUIHVScrollView.ScrollDirection.Fix);

            // アイテム配置領域を用意する
            this.prepareGrid(columnNum, rowNum);
        }

        public int GridColumn { get { return this._numColumn; } }
        public int GridRow { get { return this._numRow; } }

        // グリッド配置に、指定列数＋指定行数でテーブルをはったとき、
        // コンテンツ領域の総ピクセル数を返す。
        public Vector2 CalcContentAreaSize(int column, int row)
        {
            // Example: 120×120 cells with 2 columns and 2 rows give 240×240.
            Vector2 size;
            size.x = this._gridItemSize.x * column;
            size.y = this._gridItemSize.y * row;
            return size;
        }

        public override void Destroy()
        {
            // Drops the array's references to items, then destroys the scroll view.
            for (int y = 0; y < _itemGrid.Length; y++)
            {
                var col = _itemGrid[y];
                for (int x = 0; x < col.Length; x++)
                {
                    col[x] = null;
                }
            }

            this._gridView.Destroy();

            base.Destroy();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Allocates numRow arrays of numColumn empty slots. AddItem or GetItem with a row or
        /// column outside these bounds throws an index exception.
        /// </summary>
        private void prepareGrid(int numColumn, int numRow)
        {
            this._itemGrid = new LegacyUIRoomingViewItem[numRow][];
            for (int y = 0; y < this._itemGrid.Length; y++)
            {
                LegacyUIRoomingViewItem[] col = new LegacyUIRoomingViewItem[numColumn];
                for (int x = 0; x < numColumn; x++)
                {
                    col[x] = null;
                }
                this._itemGrid[y] = col;
            }

            this._numRow = numRow;
            this._numColumn = numColumn;
        }

        public override void SetSize(float width, float height)
        {
            base.SetSize(width, height);
        }

        public override void SetEnableControl(bool b)
        {
            // Only the scroll view's input is toggled; the base object is left unchanged.
            this._gridView.SetEnableControl(b);
        }

        public void AddItem(int column, int row, LegacyUIRoomingViewItem item)
        {
            item.rectTransform.SetParent(this._gridView.GetContentRectTransform());
            // Cell centre: x = 0.5w + w·column and y = -(0.5h + h·row), with y negative going
            // down. With 120×120 cells, column 1 row 1 lands at (180, -180).
            item.SetPosition2(0.5f * this._gridItemSize.x + this._gridItemSize.x * column, -(0.5f * this._gridItemSize.y + this._gridItemSize.y * row));
            this._gridView.AddItem(item);
            this._itemGrid[row][column] = item;
        }

        /// <summary>
        /// Returns null for a cell that was never filled.
        /// </summary>
        public LegacyUIRoomingViewItem GetItem(int column, int row)
        {
            LegacyUIRoomingViewItem resv = this._itemGrid[row][column];
            return resv;
        }

        public List<LegacyUIRoomingViewItem> GetItems()
        {
            return this._gridView.GetItems();
        }

        // 表示中の物が更新されたときに数値で呼ばれる
        public void UpdateItem(int showIndex, int allIndex)
        {
        }

        // ポインタ押下
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        // ポインタ押上
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            // Scans the view's items in order; only active items are tested.
            var items = this._gridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (!item.gameObject.activeSelf)
                    continue;
                // Only the first pushed item reacts, because of the break; its callback receives
                // this panel and the item itself.
                if (item.GetPushedFlag(e))
                {
                    // ＳＥ
                    SoundManager.PlaySE(1004);
                    
                    // UI
                    item.pointerUpSelectedCallBack(this, item); // アイテム自体を返す
                    break;
                }
            }
        }

        /// <summary>
        /// Linear search in view order that returns the first item with the id, or null if none
        /// matches.
        /// </summary>
        public LegacyUIRoomingViewItem FindFirstItem(int itemId)
        {
            var items = this._gridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item.itemId == itemId)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
