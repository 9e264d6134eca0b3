/*
 * A room grid with a column ruler along its top and a row ruler down its left, each a separate
 * scroll view on the same panel. The base panel's grid scrolls freely. Update copies its scroll
 * position into the rulers on their own axis, so rulers and grid stay aligned.
 * SetGridViewScrollSize sizes all three together.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// 部屋配置のグリッドパネル
    /// The room grid scrolls both ways; a row ruler on the left and a column ruler on top follow it.
    /// </summary>
    public class LegacyUIRoomingLayoutPanel : LegacyUIRoomingListPanel
    {
        /// <summary>
        /// Thickness of both rulers. The grid is shrunk by it on each axis and shifted (16, -16),
        /// so it fills the area right of the row ruler and below the column ruler.
        /// </summary>
        private const float RulerSize = 32.0f;

        private readonly LegacyUIHVScrollView _rulerHView;
        private readonly LegacyUIHVScrollView _rulerVView;
        private readonly Vector2 _itemSize;

        public LegacyUIRoomingLayoutPanel(RectTransform parent, float itemWidth, float itemHeight, float areaWidth, float areaHeight, LegacyUICreator uiCreator)
            : base(parent, itemWidth, itemHeight, areaWidth - RulerSize, areaHeight - RulerSize, LegacyUIHVScrollView.ScrollDirection.Free, uiCreator)
        {
            this._itemSize = new Vector2(itemWidth, itemHeight);
            this._gridView.SetPosition(0.5f * RulerSize, -0.5f * RulerSize);

            this._rulerHView = RoomingUtility.instantiateHVScrollView(uiCreator, this.gameObject);
            this._rulerHView.SetScrollDirection(LegacyUIHVScrollView.ScrollDirection.Fix);
            this._rulerHView.SetSize(areaWidth - RulerSize, RulerSize);
            // Top strip: its centre y is areaHeight/2 - 16, so its upper edge meets the panel's.
            this._rulerHView.SetPosition(0.5f * RulerSize, 0.5f * (areaHeight - RulerSize));

            this._rulerVView = RoomingUtility.instantiateHVScrollView(uiCreator, this.gameObject);
            this._rulerVView.SetScrollDirection(LegacyUIHVScrollView.ScrollDirection.Fix);
            this._rulerVView.SetSize(RulerSize, areaHeight - RulerSize);
            // Left strip: its centre x is -areaWidth/2 + 16.
            this._rulerVView.SetPosition(-0.5f * (areaWidth - RulerSize), -0.5f * RulerSize);
        }

        public LegacyUIHVScrollView RulerHView { get { return this._rulerHView; } }
        public LegacyUIHVScrollView RulerVView { get { return this._rulerVView; } }

        public override void Destroy()
        {
            this._rulerHView.Destroy();
            this._rulerVView.Destroy();
            base.Destroy();
        }

        // The rulers follow the grid's scroll along their own axis.
        public override void Update()
        {
            // The rulers are fixed, so this copy is the only thing that scrolls them.
            Vector2 pos = this._gridView.GetScrollPosition();
            this._rulerHView.SetScrollPosition(new Vector2(pos.x, 0.0f));
            this._rulerVView.SetScrollPosition(new Vector2(0.0f, pos.y));
        }

        public void SetGridViewScrollSize(Vector2 size)
        {
            this._gridView.SetScrollSize(size.x, size.y);
            // Each ruler's content matches the grid along its axis, so a copied scroll position
            // lands on the same columns or rows.
            this._rulerHView.SetScrollSize(size.x, RulerSize);
            this._rulerVView.SetScrollSize(RulerSize, size.y);
        }

        // Column ruler: centred above the column's cells.
        public void AddHRulerItem(int column, LegacyUIRoomingViewItem item)
        {
            item.rectTransform.SetParent(this._rulerHView.GetContentRectTransform());
            // Positions depend only on the item size given to the constructor. With width 64,
            // column 2 is centred at x = 64 * 2.5 = 160.
            item.SetPosition2(this._itemSize.x * (column + 0.5f), -0.5f * RulerSize);
            this._rulerHView.AddItem(item);
        }

        // Row ruler: centred beside the row's cells.
        public void AddVRulerItem(int row, LegacyUIRoomingViewItem item)
        {
            item.rectTransform.SetParent(this._rulerVView.GetContentRectTransform());
            item.SetPosition2(0.5f * RulerSize, -this._itemSize.y * (row + 0.5f));
            this._rulerVView.AddItem(item);
        }
    }
}
