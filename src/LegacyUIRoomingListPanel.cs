/*
 * A scroll view of items placed in (column, row) cells from a padding, a cell size and a spacing.
 * Each item placed also grows the content so its cell fits. _cells is kept in step with the view's
 * item list, so cell lookups and SetLayout's re-placement go by index. The panel listens to the
 * view's pointer events; on release, the first shown item hit runs its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// 部屋設定のリストパネル
    /// Items sit in (column, row) cells of a scroll view; the content grows to hold every cell.
    /// </summary>
    public class LegacyUIRoomingListPanel : LegacyUIObjectBase, LegacyUITableViewListener
    {
        protected readonly LegacyUIHVScrollView _gridView;
        // Cell of each item, in the order the items were added to the view.
        private readonly List<Vector2> _cells = new List<Vector2>();
        /// <summary>
        /// Padding and spacing are zero until SetLayout sets them; the cell size starts from the
        /// constructor's item size.
        /// </summary>
        private float _padding;
        private float _spacing;
        private Vector2 _cellSize;

        public LegacyUIRoomingListPanel(RectTransform parent, float itemWidth, float itemHeight, float areaWidth, float areaHeight, bool horizontal, LegacyUICreator uiCreator)
            : this(parent, itemWidth, itemHeight, areaWidth, areaHeight, horizontal ? LegacyUIHVScrollView.ScrollDirection.Horizontal : LegacyUIHVScrollView.ScrollDirection.Vertical, uiCreator)
        {
        }

        protected LegacyUIRoomingListPanel(RectTransform parent, float itemWidth, float itemHeight, float areaWidth, float areaHeight, LegacyUIHVScrollView.ScrollDirection direction, LegacyUICreator uiCreator)
            : base(parent, "ListPanel")
        {
            this.SetAnchor(RectTransformAnchor.Center);
            this._cellSize = new Vector2(itemWidth, itemHeight);

            this._gridView = RoomingUtility.instantiateHVScrollView(uiCreator, this.gameObject);
            this._gridView.SetScrollDirection(direction);
            this._gridView.SetSize(areaWidth, areaHeight);
            // The content starts empty and grows only through placeItem. The listener is this
            // panel, so OnPointerUp receives the view's releases.
            this._gridView.SetScrollSize(0.0f, 0.0f);
            this._gridView.SetTableViewListener(this);
        }

        public LegacyUIHVScrollView GridView { get { return this._gridView; } }

        public override void Destroy()
        {
            this._cells.Clear();
            this._gridView.Destroy();
            base.Destroy();
        }

        public virtual void Update()
        {
        }

        public override void SetEnableControl(bool b)
        {
            this._gridView.SetEnableControl(b);
        }

        // Cell size and the gaps: padding before the first cell, spacing between cells. Every item is placed again.
        public void SetLayout(int padding, float cellWidth, float cellHeight, int spacing)
        {
            this._padding = padding;
            this._spacing = spacing;
            this._cellSize = new Vector2(cellWidth, cellHeight);
            // The size is reset so the content can shrink to the new layout; placeItem then grows
            // it back to fit each cell.
            this._gridView.SetScrollSize(0.0f, 0.0f);
            var items = this._gridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                // _cells[i] pairs with items[i]. This holds as long as items enter the view only
                // through AddGridItem.
                this.placeItem(items[i], (int)this._cells[i].x, (int)this._cells[i].y);
            }
        }

        public void AddGridItem(int column, int row, LegacyUIRoomingViewItem item)
        {
            item.rectTransform.SetParent(this._gridView.GetContentRectTransform());
            this._gridView.AddItem(item);
            this._cells.Add(new Vector2(column, row));
            this.placeItem(item, column, row);
        }

        public LegacyUIRoomingViewItem GetGridItem(int column, int row)
        {
            var items = this._gridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                // When two items share a cell, the one added first is returned; null when none
                // matches.
                if ((int)this._cells[i].x == column && (int)this._cells[i].y == row)
                {
                    return items[i];
                }
            }
            return null;
        }

        // Item of a one-column list, by row; null when the row has none.
        public LegacyUIRoomingViewItem GetItem(int row)
        {
            return this.GetGridItem(0, row);
        }

        public List<LegacyUIRoomingViewItem> GetItems()
        {
            return this._gridView.GetItems();
        }

        // 列数・行数ぶんのセルが占める大きさ
        public Vector2 CalcScrollAreaSize(int column, int row)
        {
            // The trailing spacing is included. With padding 8, cell 100 and spacing 4, three
            // columns give 8 + 104 * 3 = 320.
            return new Vector2(this._padding + (this._cellSize.x + this._spacing) * column, this._padding + (this._cellSize.y + this._spacing) * row);
        }

        // Centre of the cell, y growing downward; the content is widened to hold the cell.
        private void placeItem(LegacyUIRoomingViewItem item, int column, int row)
        {
            float x = this._padding + (this._cellSize.x + this._spacing) * column;
            float y = this._padding + (this._cellSize.y + this._spacing) * row;
            // With padding 8, cell 100x50 and spacing 4, cell (2, 1) starts at (216, 62), is
            // centred at (266, -87), and needs the content to be at least 316x112.
            item.SetPosition2(x + 0.5f * this._cellSize.x, -(y + 0.5f * this._cellSize.y));
            Vector2 size = this._gridView.GetScrollSize();
            this._gridView.SetScrollSize(Mathf.Max(size.x, x + this._cellSize.x), Mathf.Max(size.y, y + this._cellSize.y));
        }

        public LegacyUIRoomingViewItem FindFirstItem(int itemId)
        {
            var items = this._gridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                // Scans in add order, so the earliest item with the id wins.
                if (items[i].itemId == itemId)
                {
                    return items[i];
                }
            }
            return null;
        }

        public void UpdateItem(int showIndex, int allIndex)
        {
        }

        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        // The first shown item under the pointer reports itself.
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            var items = this._gridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Hidden items are skipped. The break lets only one item report, even where items
                // overlap.
                if (!item.gameObject.activeSelf)
                    continue;
                if (item.GetPushedFlag(e))
                {
                    SoundManager.PlaySE(1004);
                    item.pointerUpSelectedCallBack(this, item);
                    break;
                }
            }
        }
    }
}
