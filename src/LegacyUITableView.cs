/*
 * Keeps a fixed pool of item views inside a ScrollRect and recycles them as the content scrolls,
 * so a long list or grid needs only as many views as fit on screen plus a margin. Callers size the
 * view, add items, then call an Init overload. Each frame, Update compares the content position
 * with the pool's tracked offset. When a line of items leaves one edge, it moves that line to the
 * other edge and asks the listener to refill it through UpdateItem(startIndex, dataIndex). Pointer
 * handlers, gated by the collider, turn presses into tap, drag and long-press callbacks.
 */
namespace Briletro {
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// Awake also reads a ScrollRect from this GameObject, and it must be present, since nearly
	/// every method dereferences _scrollRect.
	/// </summary>
	[RequireComponent(typeof(RectTransform), typeof(BoxCollider2D)),AddComponentMenu("UI/UITableView-UGUI")]
	public class LegacyUITableView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

		public enum ScrollDirection
		{
			Vertical      = 0 ,	Horizontal
		}

		/// <summary>
		/// Table recycles whole rows or columns of equal-size cells; Specify recycles one item at a
		/// time, using each item's own size and position.
		/// </summary>
		private enum LayoutType
		{
			Table = 0,
			Specify
		}
        			
		private LegacyUITableViewListener               _tableViewListener;
        private UITableViewLongPressListener _longPressListener;
		private RectTransform                     _rectTransform;
		private ScrollRect                        _scrollRect;
		private BoxCollider2D                     _collider;
		/// <summary>
		/// Pool in on-screen order, where index 0 is the item nearest the start of the scroll axis;
		/// rotation reorders this list while each item's startIndex stays fixed as its identity.
		/// </summary>
		private List<LegacyUITableViewItemBase>         _items = new List<LegacyUITableViewItemBase>();

		private int                               _itemHeight = 72;
		private int                               _itemWidth = 152;
		/// <summary>
		/// Data index shown by _items[0]; the item at list position i shows _viewIndex + i.
		/// </summary>
		private int                               _viewIndex;
		/// <summary>
		/// Grid size in cells for the whole content, not just the visible part; both are zero in
		/// the Specify layout, which turns off table layout and recycling.
		/// </summary>
		private int                               _rowCount;
		private int                               _columnCount;
		private int                               _dataCount;
		private ScrollDirection                   _scrollDirection;
		/// <summary>
		/// Scroll offset along the axis at which the first pooled line currently starts;
		/// UpdateTable compares the live offset to it and shifts it by one item size per recycled
		/// line.
		/// </summary>
		private float                             _diffScrollPosition;
		private LayoutType                        _layoutType;
		private bool                              isDragging;
		/// <summary>
		/// Content position at press time, which OnDrag uses to decide when a press becomes a drag.
		/// </summary>
		private Vector2                           downScrollPosition;
		/// <summary>
		/// Saved by UpdatePrevPosition and restored by SetPrevScrollPosition.
		/// </summary>
		private Vector2                           _prevScrollPosition;
		private const float                       DragThreshold = 5.0f;
		/// <summary>
		/// When true, AddItem and InsertItem re-lay out the whole pool after each change.
		/// </summary>
		private bool                              _isReuse;
		/// <summary>
		/// When true, OnPointerUp still reports a release that ended a drag.
		/// </summary>
		private bool                              _dragEndSendPointerUpCallback;
		private bool                              _isPointerDown;
        private bool                              _isLongPress;
        private float                             _pointerDownStartTime;
        private PointerEventData                  _pointerEventData;
        /// <summary>
        /// Seconds of unscaled time a press must be held, without dragging, before OnLongPress
        /// fires.
        /// </summary>
        private float                             _longPressTime = 0.5f;
        private Vector2                           _padding;

        public void SetTableViewListener(LegacyUITableViewListener listener)
        {
			this._tableViewListener = listener;
        }

        public void SetLongPressListener(UITableViewLongPressListener listener)
        {
            this._longPressListener = listener;
        }

        public void SetScrollChangedListener(UITableViewScrollChangedListener listener)
        {
			// Each call adds another handler to the ScrollRect event, and earlier handlers stay
			// registered.
			this._scrollRect.onValueChanged.AddListener (listener.OnScrollChanged);
		}

		public void SetAnchor(RectTransformAnchor anchor) {
			_rectTransform.SetAnchor (anchor);
		}

		/// <summary>
		/// Defaults to vertical scrolling with reuse on; the collider is enabled here because every
		/// pointer handler ignores presses outside it.
		/// </summary>
		public void Awake()
		{
			this._rectTransform  = gameObject.GetComponent<RectTransform>();
			this._scrollRect = gameObject.GetComponent<ScrollRect>();
			this._collider   = gameObject.GetComponent<BoxCollider2D>();
			this._collider.enabled = true;
			this._scrollDirection = ScrollDirection.Vertical;
			this._isReuse = true;
		}

		public void Update() {
			
			switch (this._layoutType) {
			case LayoutType.Table:
				this.UpdateTable();
				break;			
			case LayoutType.Specify:
				this.UpdateSpecify();
				break;
			}
            // Fires at most once per press, since _isLongPress is reset only by OnPointerDown and
            // OnDrag; unscaled time keeps the delay independent of Time.timeScale. The index
            // passed is the pool's current _viewIndex.
            if (_longPressListener != null && _isPointerDown && !_isLongPress && !isDragging &&
                Time.unscaledTime - _pointerDownStartTime > _longPressTime)
            {
                _longPressListener.OnLongPress (_pointerEventData,this._viewIndex);
                _isLongPress = true;
            }
		}

		/// <summary>
		/// Recycles whole lines: vertically a line is one row of _columnCount items, horizontally
		/// one column of _rowCount items. Example: vertical, 3 columns, height 72, 12 pooled items,
		/// _viewIndex 0; once content y reaches 73, the first three items move to the end, each at
		/// y = -(72*4 + 0 + 36) = -324, and are filled with data indices 12, 13 and 14.
		/// _diffScrollPosition then becomes 72.
		/// </summary>
		private void UpdateTable() {
			// Zero counts mean the Specify layout or no Init yet, so there is nothing to recycle.
			if (0 >= this._rowCount || 0 >= this._columnCount) {
				return;
			}
			Vector2 contentPosition = this._scrollRect.content.anchoredPosition;
			// Vertical content moves up (positive y) as the list scrolls forward and horizontal
			// content moves left, so x is negated to make both offsets grow forward.
			float diffScrollPosition = _scrollDirection == (int)ScrollDirection.Vertical ? contentPosition.y : -contentPosition.x;
			float itemAxiSize = _scrollDirection == (int)ScrollDirection.Vertical ? _itemHeight : _itemWidth;
			int outsideItemNum = _scrollDirection == (int)ScrollDirection.Vertical ? this._rowCount : this._columnCount;
			int insideItemNum = _scrollDirection == (int)ScrollDirection.Vertical ? this._columnCount : this._rowCount;
			bool isMinus;
            // Unrestricted movement lets content scroll past either end, so the bounds checks
            // below are skipped and data indices wrap instead.
            if (_scrollRect.movementType == ScrollRect.MovementType.Unrestricted)
            {
                isMinus = true;
            }
            else
            {
                isMinus = false;
            }
			// Content has scrolled back before the first pooled line: move the last line to the
			// front, one item at a time, until the tracked offset catches up.
			while (diffScrollPosition - this._diffScrollPosition < 0) {

				if (isMinus) {
				}else if (this._viewIndex == 0){
					break;
				}
                for (int i=insideItemNum;0<i; i--)
                {
                    int index = this._items.Count - 1;
                    LegacyUITableViewItemBase item = this._items[index];
                    this._items.RemoveAt(index);
                    this._items.Insert(0, item);
                    this._viewIndex--;
                    Vector2 position = item.rectTransform.anchoredPosition;
                    int axiNum = this._viewIndex / insideItemNum;
                    float axiPosition = itemAxiSize * axiNum + itemAxiSize / 2;
                    if (_scrollDirection == (int)ScrollDirection.Vertical)
                    {
                        position.y = -axiPosition;
                    }
                    else
                    {
                        position.x = axiPosition;
                    }
                    item.rectTransform.anchoredPosition = position;

                    if (isMinus)
                    {
                        int viewIndex;
                        // C# % keeps the sign of the left operand, so negatives are wrapped into
                        // 0..outsideItemNum-1; with outsideItemNum 5 and _viewIndex -2 this gives
                        // (5 + -2) % 5 = 3.
                        if (this._viewIndex >= 0)
                        {
                            viewIndex = this._viewIndex % outsideItemNum;
                        }
                        else {
                            viewIndex = (outsideItemNum + this._viewIndex % outsideItemNum) %  outsideItemNum;
                        }
                        this._tableViewListener.UpdateItem(item.startIndex, viewIndex);
                    }
                    else {
                        this._tableViewListener.UpdateItem(item.startIndex, this._viewIndex);
                    }
                }

				this._diffScrollPosition -= itemAxiSize;
			}
			// Content has moved more than a full line past the tracked offset. The gap between
			// this test and the backward one (below zero) means a line just moved cannot
			// immediately move back.
			while (diffScrollPosition - this._diffScrollPosition > itemAxiSize) {

				if (isMinus) {
				}else if ((this._viewIndex + this._items.Count) / insideItemNum >= outsideItemNum) {
					break;
				}
				for (int i=insideItemNum;0<i; i--) {
					LegacyUITableViewItemBase item = this._items[0];
					this._items.RemoveAt(0);
					this._items.Add(item);
					Vector2 position = item.rectTransform.anchoredPosition;
					// The item is now last, so it sits Count / insideItemNum lines after the
					// pool's first line. _viewIndex is incremented only after UpdateItem, so
					// _viewIndex + Count is the data index of the slot just after the pool.
					int num = this._items.Count / insideItemNum;
					int axiNum = this._viewIndex / insideItemNum;
					float axiPosition = itemAxiSize * num + itemAxiSize * axiNum + itemAxiSize / 2;
					if (_scrollDirection == (int)ScrollDirection.Vertical) {
						position.y = -axiPosition;
					}else{
						position.x = axiPosition;
					}
					item.rectTransform.anchoredPosition = position;
					if (isMinus) {
						int viewIndex;
						if(this._viewIndex >= 0){
							viewIndex = (this._viewIndex + this._items.Count) % outsideItemNum;
						}else{
							viewIndex = (outsideItemNum + (this._viewIndex + this._items.Count) % outsideItemNum) % outsideItemNum;
						}
						this._tableViewListener.UpdateItem(item.startIndex,viewIndex);
					} else {
						this._tableViewListener.UpdateItem(item.startIndex,this._viewIndex+this._items.Count);
					}
                    this._viewIndex++;
				}

				this._diffScrollPosition += itemAxiSize;
			}
		}


		/// <summary>
		/// Recycles single items and acts only while ScrollRect.velocity is non-zero. Negative
		/// velocity on either axis means content moving back toward the start, so the last item may
		/// wrap to the front; otherwise the first item may wrap to the end.
		/// </summary>
		public void UpdateSpecify() {
			if (0 == this._items.Count) {
				return;
			} 
			Vector2 contentPosition = this._scrollRect.content.anchoredPosition;
			float diffScrollPosition = _scrollDirection == (int)ScrollDirection.Vertical ? contentPosition.y : -contentPosition.x;
			if (this._scrollRect.velocity == Vector2.zero) {
                return;
			}
			bool plusDirection = false;
			if (this._scrollRect.velocity.x < 0 || this._scrollRect.velocity.y < 0) {
				plusDirection = true;
			}
			if(plusDirection){
				float scrollSize = _scrollDirection == (int)ScrollDirection.Vertical ? this.GetSize().y : this.GetSize().x;
				LegacyUITableViewItemBase lastItem = this._items[this._items.Count - 1];
				float itemSize = _scrollDirection == (int)ScrollDirection.Vertical ? lastItem.GetSize ().y : lastItem.GetSize ().x;
				float itemPos = _scrollDirection == (int)ScrollDirection.Vertical ? lastItem.GetPosition ().y : lastItem.GetPosition ().x;
				// True while the last item lies more than half its size beyond the far edge of the
				// viewport, with positions measured downward as positive.
				while (-itemPos - diffScrollPosition > scrollSize + (itemSize /2)) {
					if (0 >= this._viewIndex) {
						break;
					} 
					this._items.RemoveAt (this._items.Count - 1);
					this._items.Insert (0, lastItem);
					this._viewIndex--;
					this._tableViewListener.UpdateItem (lastItem.startIndex, this._viewIndex);
                    // Re-read the new last item so the next loop test uses its position.
                    if(this._dataCount > this._viewIndex){
                        lastItem = this._items [this._items.Count - 1];
                        itemPos = _scrollDirection == (int)ScrollDirection.Vertical ? lastItem.GetPosition ().y : lastItem.GetPosition ().x;
                    }
				}
			}else{
				LegacyUITableViewItemBase firstItem = this._items [0];
				float itemSize = _scrollDirection == (int)ScrollDirection.Vertical ? firstItem.GetSize().y : firstItem.GetSize().x;
				float itemPos = _scrollDirection == (int)ScrollDirection.Vertical ? firstItem.GetPosition().y : firstItem.GetPosition().x;
				// True while the first item has scrolled more than half its size past the start
				// edge. Example: item at y -40, size 100, content y 100 gives 100 - 40 = 60 > 50,
				// so it moves to the end and shows data index _viewIndex + Count.
				while (diffScrollPosition + itemPos > itemSize / 2) {
					// Stop once the pool already reaches the last data item.
					if (this._viewIndex + this._items.Count >= this._dataCount) {
						break;
					} 
					this._items.RemoveAt (0);
					this._items.Add (firstItem);
					this._tableViewListener.UpdateItem (firstItem.startIndex, this._viewIndex + this._items.Count);
					this._viewIndex++;
					if (this._dataCount > this._viewIndex) {
						firstItem = this._items [0];			
						itemSize = _scrollDirection == (int)ScrollDirection.Vertical ? firstItem.GetSize().y : firstItem.GetSize().x;
						itemPos = _scrollDirection == (int)ScrollDirection.Vertical ? firstItem.GetPosition().y : firstItem.GetPosition().x;
					}
				}
			}
		}

		public RectTransform GetContentRectTransform(){
			return this._scrollRect.content;
		}

		public void Init(int xNum, int yNum){
			// Table layout in which every cell holds data.
			this.Init (xNum, yNum, xNum * yNum);
		}

		/// <summary>
		/// _prevScrollPosition is captured before the content is zeroed, so SetPrevScrollPosition
		/// can return to the position from before this reset. Set padding and item size first,
		/// because SetItemNum reads them for the content size.
		/// </summary>
		public void Init(int xNum, int yNum, int dataNum)
		{
			this._layoutType = LayoutType.Table;
			this._viewIndex = 0;
			this._diffScrollPosition = 0;
			this.UpdatePrevPosition ();
			this._scrollRect.content.anchoredPosition = Vector2.zero;
			this.SetItemNum (xNum, yNum, dataNum);
			this.LocateScrollItems ();
		}

		/// <summary>
		/// Zeroing the row and column counts makes UpdateTable and LocateScrollItems return early.
		/// The content size is not changed here; SetContentSize sets it.
		/// </summary>
		public void Init(int dataNum)
		{
			this._layoutType = LayoutType.Specify;
			this._viewIndex = 0;
			this._diffScrollPosition = 0;
			this.UpdatePrevPosition ();
			this._scrollRect.content.anchoredPosition = Vector2.zero;
			SetDataCount(dataNum);
			this._columnCount = 0;
			this._rowCount = 0;
			LocateScrollItems ();
		}

		public void SetPadding(float x,float y)
		{
			this._padding = new Vector2(x, y);
		}

		/// <summary>
		/// Changes only the stored count; nothing is re-laid out.
		/// </summary>
		public void SetRowCount(int rowCount)
		{
			this._rowCount = rowCount;
		}

		public void ForceToChangeVerticalNormalizedPosition(bool isUpper)
		{
			this._scrollRect.verticalNormalizedPosition = (isUpper) ? 1 : 0;
		}

		/// <summary>
		/// Moves the content by whole items along the scroll axis, with positive _move going
		/// forward; e.g. vertical, height 72, _move 2 adds 144 to y. Recycling follows on the next
		/// Update.
		/// </summary>
		public void ForceScroll(int _move){
			Vector2 contentPosition = this._scrollRect.content.anchoredPosition;
			float itemAxiSize = _scrollDirection == (int)ScrollDirection.Vertical ? _itemHeight : _itemWidth;
			if (_scrollDirection == (int)ScrollDirection.Vertical) {
				contentPosition.y += itemAxiSize * _move;
			}else{
				contentPosition.x -= itemAxiSize * _move;
			}
			this._scrollRect.content.anchoredPosition = contentPosition;
		}

		/// <summary>
		/// Destroys the items' GameObjects at once; _viewIndex and the data count are left as they
		/// were.
		/// </summary>
		public void ClearItems() 
		{
			for(var i=0; i<this._items.Count; i++)
			{
				Object.DestroyImmediate(this._items[i].gameObject);
			}
			this._items.Clear();
		}

		public void AddItem(LegacyUITableViewItemBase item)
		{
			this._items.Add(item);
			// startIndex records the item's pool slot and is passed back to the listener as its
			// identity however the list is later rotated.
			item.startIndex = this._items.Count - 1;
			if (this._isReuse) {
				this.LocateScrollItems ();
			}
		}
		public void InsertItem(LegacyUITableViewItemBase item)
		{
			// Shifts every existing slot up by one so the new item can take slot 0 and the slots
			// stay unique.
			for (var i=0; i<this._items.Count; i++) {
				this._items[i].startIndex++;
			}
			this._items.Insert(0, item);
			item.startIndex = 0;
			if (this._isReuse) {
				this.LocateScrollItems ();
			}
		}
		public void SetContentSize(float width,float height)
		{
			this._scrollRect.content.sizeDelta = new Vector2(width,height);
		}
	
		private void SetItemNum(int xNum, int yNum,int dataNum)
		{
			// The content covers the full grid plus padding on both sides, e.g. 3 columns of width
			// 152 with padding.x 10 gives 3*152 + 20 = 476.
			this._scrollRect.content.sizeDelta = new Vector2 (this._itemWidth * xNum + (this._padding.x * 2), this._itemHeight * yNum + (this._padding.y * 2));
			SetDataCount(dataNum);
			this._columnCount = xNum;
			this._rowCount = yNum;
		}
			
	
		public int GetRowCount() {
			return (this._rowCount);
		}
	
		/// <summary>
		/// Only the matching ScrollRect axis is enabled, so content never moves on the axis the
		/// layout ignores.
		/// </summary>
		public void SetScrollDirection(ScrollDirection scrollDirection)
		{
			this._scrollDirection = scrollDirection;
			if (this._scrollDirection == ScrollDirection.Vertical) {
				this._scrollRect.vertical = true;
				this._scrollRect.horizontal = false;
			}else{
				this._scrollRect.vertical = false;
				this._scrollRect.horizontal = true;				
			}
		}

		private void SetScrollSize(float width, float height)
		{
			this._scrollRect.content.sizeDelta = new Vector2(width, height);
		}
	
		/// <summary>
		/// Keeps the hit area in step with the view size; SetRectMask2DSize changes only the view.
		/// </summary>
		public void SetSize(float _width, float _height)
		{
			this._rectTransform.sizeDelta = new Vector2(_width, _height);
			this._collider.size = new Vector2(_width,_height);
		}

		public void SetRectMask2DSize(float _width, float _height)
		{
			this._rectTransform.sizeDelta = new Vector2(_width, _height);
		}

		public void SetBoxCollider2DSize(float _width, float _height)
		{
			this._collider.size = new Vector2(_width,_height);
		}

		public void SetBoxCollider2DOffset(float _offsetX, float _offsetY)
		{
			this._collider.offset = new Vector2(_offsetX,_offsetY);
		}

		public Vector2 GetSize() {
			return (this._rectTransform.sizeDelta);
		}

		public Vector2 GetContentSize() {
			return (this._scrollRect.content.sizeDelta);
		}

		public void SetPosition(float x, float y)
		{
			this._rectTransform.anchoredPosition = new Vector2(x, y);
		}

		public Vector2 GetPosition() {
			return (this._rectTransform.anchoredPosition);
		}

		/// <summary>
		/// Takes effect on the next Init or re-layout; existing positions and content size stay as
		/// they are.
		/// </summary>
		public void SetItemSize(int width, int height)
		{
			this._itemWidth = width;
			this._itemHeight = height;
		}
	
		/// <summary>
		/// Places the pool in order, starting at the line that holds _viewIndex. itemCountX is the
		/// pixel offset along the scroll axis and itemCountY the slot within the line; after the
		/// last slot, the offset grows by one item size. Example: vertical, 3 columns, height 72,
		/// _viewIndex 4 puts the first item in slot 1 of the line at 72, with y = 72 + 36 = 108
		/// plus padding, passed as a downward distance.
		/// </summary>
		private void LocateScrollItems() {
			if (0 >= this._rowCount || 0 >=  _columnCount) {
				return;
			}
            if (this._layoutType == LayoutType.Specify) {
				return;
			} 
            int itemCountX = 0;
            int itemCountY = 0;
			if (this._items.Count > 0) { 
				if (_scrollDirection == ScrollDirection.Horizontal) {
					itemCountX = (this._viewIndex / this._rowCount) * this._itemWidth;
					itemCountY = (this._viewIndex % this._rowCount);
				} else {
					itemCountX = (this._viewIndex / this._columnCount) * this._itemHeight;
					itemCountY = (this._viewIndex % this._columnCount);
				}
			}
	
			for (var i=0; i<this._items.Count; i++) {
				LegacyUITableViewItemBase item = this._items[i];
				if (_scrollDirection == ScrollDirection.Horizontal) {
					item.SetPosition(itemCountX + (this._itemWidth / 2) + this._padding.x, (this._itemHeight / 2) + (this._itemHeight * itemCountY) + this._padding.y);
					if (itemCountY == this._rowCount - 1) {
						itemCountX += this._itemWidth;
					}
					itemCountY = (itemCountY + 1) % this._rowCount;
				} else {
					item.SetPosition((this._itemWidth / 2) + (this._itemWidth * itemCountY) + this._padding.x, itemCountX + (this._itemHeight / 2) + this._padding.y);
					if (itemCountY == this._columnCount - 1) {
						itemCountX += this._itemHeight;
					}
					itemCountY = (itemCountY + 1) % this._columnCount;
				}
			}
		}

		/// <summary>
		/// All three handlers ignore presses outside the collider, tested at the original press
		/// position. A press resets drag and long-press state and starts the hold timer that Update
		/// checks.
		/// </summary>
		public void OnPointerDown(PointerEventData e) {
			if (false == this._collider.OverlapPoint(e.pressEventCamera.ScreenToWorldPoint(e.pressPosition))) {
				return;
			}
			this._tableViewListener.OnPointerDown (e, this._viewIndex);
			this._isPointerDown = true;
			this.downScrollPosition = this._scrollRect.content.anchoredPosition;
			this.isDragging = false;
            this._isLongPress = false;
            this._pointerDownStartTime = Time.unscaledTime;
            this._pointerEventData = e;
		}
	
		public void OnPointerUp(PointerEventData e) {
			// The press position, not the release position, is tested, so a release outside the
			// collider still counts if the press began inside.
			if (false == this._collider.OverlapPoint(e.pressEventCamera.ScreenToWorldPoint(e.pressPosition))) {
				return;
			}
			this._isPointerDown = false;
			// A drag swallows the release unless SetDragEndSendPointerUpCallback(true) was called.
			// A long press also swallows it, unless a drag began afterwards, because OnDrag clears
			// _isLongPress.
			if (this.isDragging && !this._dragEndSendPointerUpCallback) {
				return;
			}
            if (_isLongPress)
            {
                return;
            }
			this._tableViewListener.OnPointerUp (e, this._viewIndex);
		}
	
		/// <summary>
		/// A drag is judged by how far the content has moved along the scroll axis since the press,
		/// not by pointer travel; more than 5 units marks a drag for the rest of the press.
		/// </summary>
		public void OnDrag(PointerEventData e) {
			if (false == this._collider.OverlapPoint(e.pressEventCamera.ScreenToWorldPoint(e.pressPosition))) {
				return;
			}  
			if (!this.isDragging) {
				float distance;
				if (_scrollDirection == ScrollDirection.Horizontal) {
					distance = Mathf.Abs (this.downScrollPosition.x - this._scrollRect.content.anchoredPosition.x);			
				} else {
					distance = Mathf.Abs (this.downScrollPosition.y - this._scrollRect.content.anchoredPosition.y);
				}
				if (distance > DragThreshold) {
					this.isDragging = true;
                    this._isLongPress = false;
                }
			}
		}
			
		/// <summary>
		/// Slot of the item currently at the front of the pool; throws on an empty pool.
		/// </summary>
		public int GetStartIndex() {
			return (this._items [0].startIndex);
		}

		public Vector2 GetScrollPosition()
		{
			return (this._scrollRect.normalizedPosition);
		}

		public void SetScrollNormalizedPosition(Vector2 position)
		{
			this._scrollRect.normalizedPosition = position;
		}


		public void SetEnableControl(bool b)
		{
			this._collider.enabled = b;
		}

		public void StopMovement() 
		{
			this._scrollRect.StopMovement();
		}

		public bool GetEnableControl()
		{
			return (this._collider.enabled);
		}

		public void SetScrollPosition(float x ,float y){
			this.GetContentRectTransform ().anchoredPosition = new Vector2 (x, y);
		}
		public void SetPrevScrollPosition(){
			this.GetContentRectTransform ().anchoredPosition = this._prevScrollPosition;
		}
		public void UpdatePrevPosition(){
			this._prevScrollPosition = this.GetContentRectTransform ().anchoredPosition;
		}

		public void ResetScrollPosition(){
			this.GetContentRectTransform ().anchoredPosition = new Vector2(0.0f,0.0f);
		}

		/// <summary>
		/// Sets the first data index without moving any item; a later Init resets it to 0.
		/// </summary>
		public void SetViewIndex(int viewIndex){
			this._viewIndex = viewIndex;
		}

		public void SetScrollAreaEnabled(bool b)
		{
			this._scrollRect.enabled = b;
		}

		public void SetMovementType(ScrollRect.MovementType type)
		{
			this._scrollRect.movementType = type;
		}
		public void SetInertiaEnabled(bool b)
		{
			this._scrollRect.inertia = b;
		}
		public void SetReuse(bool b){
			this._isReuse = b;
		}

		public void SetDragEndSendPointerUpCallback(bool b){
			this._dragEndSendPointerUpCallback = b;
		}

		/// <summary>
		/// Shows or hides pooled items by list position so that only positions below dataCount stay
		/// active. Example: 8 items, old count 5, new 3 hides positions 3 and 4, then 3 to 7.
		/// Growing re-activates positions from the old count up to the new one, capped at the pool
		/// size.
		/// </summary>
		private void SetDataCount(int dataCount){
			var oldDataCount = this._dataCount;
			var newDataCount = dataCount;
			if(oldDataCount > newDataCount){
				for (int i = newDataCount; i < oldDataCount; i++) {
					if (this._items.Count <= i)
						break;
					this._items [i].SetActive (false);
				}				
			}else if(newDataCount > oldDataCount){
				for (int i = oldDataCount; i < newDataCount; i++) {
					if (this._items.Count <= i)
						break;
					this._items [i].SetActive (true);
				}										
			}
			if (this._items.Count > newDataCount) {
				for (int i = newDataCount; i < this._items.Count; i++) {
					this._items [i].SetActive (false);
				}					
			}
			this._dataCount = dataCount;
		}
	}
}
