/*
 * Recycles a small pool of item objects over a large grid inside a Unity ScrollRect, so only the
 * cells near the viewport exist. Init sets the grid and content size, LocateScrollItems places the
 * pool from the current top-left cell, and InitItems asks the listener to fill each item. After
 * that, Update calls UpdateTable every frame; when the top-left cell changes, it wraps the items
 * that left the window to the opposite edge and refills them. The pointer handlers share press,
 * drag and long-press state with Update, and the listener must be set before Init because filling
 * calls it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro {

	public class LegacyUIFreeScrollTableView : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		/// <summary>
		/// Column lays data out row by row (index = columnCount * row + column); Row lays it out
		/// column by column (index = rowCount * column + row).
		/// </summary>
		public enum LayoutOrder {
			Column = 0,
			Row,
		}

		private const float DragThreshold = 5f;
		/// <summary>
		/// Square of a 5-unit distance; OnDrag compares it with a squared distance, so no square
		/// root is needed.
		/// </summary>
		private const float DragThresholdSqr = 25f;
		/// <summary>
		/// Seconds, measured with unscaled time so changes to Time.timeScale do not affect it.
		/// </summary>
		private const float LongPressTime = 0.5f;

		private LegacyUITableViewListener _tableViewListener;
		private UITableViewLongPressListener _longPressListener;

		private RectTransform       _rectTransform;
		private ScrollRect			_scrollRect;
		private BoxCollider2D _collider;

		private List<LegacyUITableViewItemBase> _itemList = new List<LegacyUITableViewItemBase>();

		/// <summary>
		/// Cell pitch in content units; both are integer divisors in UpdateTable and
		/// LocateScrollItems, so they must stay above zero.
		/// </summary>
		private int _itemHeight = 72;
		private int _itemWidth  = 152;
		
		/// <summary>
		/// Data index of the top-left visible cell; it is recomputed only when that cell changes
		/// and is passed to every pointer and long-press callback.
		/// </summary>
		private int _viewIndex;			// 表示しているリストのインデックス
		/// <summary>
		/// Set by LocateScrollItems to the pool's row and column counts; UpdateTable does nothing
		/// while either is zero.
		/// </summary>
		private int _rowItemCount;		// 行に保持しているアイテムの数
		private int _columnItemCount;	// 列に保持しているアイテムの数
		private int _rowCount;			// 行
		private int _columnCount;		// 列
		private int _dataCount;			// データ数
	
		private LayoutOrder _layoutOrder;		// カラムファースト or ローファースト
		/// <summary>
		/// Content position seen by the last UpdateTable call; it is compared with the current
		/// position to find how many cells the window moved.
		/// </summary>
		private Vector2 _prevFrameScrollPosition;	// 前フレームのスクロール位置

		private bool _isReuse;		// リユースするかのフラグ
		private bool _dragEndSendPointerUpCallback;	// ポインターアップ時にコールバックを送信するかのフラグ

		// 前回クリック時のスクロール位置
		private Vector2		downScrollPosition;
		
		private bool _isPointerDown;
		private bool isDragging;

		/// <summary>
		/// Set once a long press has fired for the current press, so it fires only once and the
		/// following pointer-up callback is suppressed.
		/// </summary>
		private bool _isLongPress;
		private float _pointerDownStartTime;

		/// <summary>
		/// Kept from the press so that Update can hand it to the long-press listener later.
		/// </summary>
		private PointerEventData _pointerEventData;

		/// <summary>
		/// Snapshot taken by UpdatePrevPosition and restored by SetPrevScrollPosition; it is
		/// independent of the per-frame position above.
		/// </summary>
		private Vector2	_prevScrollPosition;


		public void SetTableViewListener(LegacyUITableViewListener listener) {
			_tableViewListener = listener;
		}

		public void SetLongPressListener(UITableViewLongPressListener listener) {
			_longPressListener = listener;
		}
		
		/// <summary>
		/// RectTransform, ScrollRect and BoxCollider2D must be on the same GameObject, because the
		/// lines below use them straight away.
		/// </summary>
		public void Awake() {
			_rectTransform		= gameObject.GetComponent<RectTransform>();
			_scrollRect			= gameObject.GetComponent<ScrollRect>();
			_scrollRect.vertical   = true;
			_scrollRect.horizontal = true;
			_collider			= gameObject.GetComponent<BoxCollider2D>();
			_collider.enabled	= true;

			_layoutOrder		= LayoutOrder.Column;
			_isReuse			= true;
		}

		public void Destroy() {
			GameObject.DestroyImmediate(gameObject);
		}

		public void Update()
		{
			UpdateTable();

			// A long press fires when a listener is set, the pointer is still down, no drag has
			// started and more than 0.5 s have passed since the press.
			if (_longPressListener != null) {
				if (_isPointerDown) {
					if (!_isLongPress) {
						if (!isDragging) {
							if (Time.unscaledTime - _pointerDownStartTime > LongPressTime) {
								_longPressListener.OnLongPress(_pointerEventData, _viewIndex);
								_isLongPress = true;
							}
						}
					}
				}
			}
		}

		private void UpdateTable()
		{
			// Skips until Init and LocateScrollItems have set the grid and pool sizes.
			if (_rowCount <= 0 || _columnCount <= 0 || _rowItemCount <= 0 || _columnItemCount <= 0) {
				return;
			}

			Vector2 pos = _scrollRect.content.anchoredPosition;

			// Turns scroll offsets into the first visible row and column: y grows as the content
			// moves up, and x is negated because the content moves left as the view scrolls right.
			// The clamp keeps the pool window inside the grid; for example, a cell height of 72
			// and y of 150 give row 2, and with 10 rows and a 6-row pool the upper bound is 4.
			int rowPrev    = Mathf.Clamp((int)( _prevFrameScrollPosition.y) / _itemHeight, 0, _rowCount - _rowItemCount);
			int rowNext    = Mathf.Clamp((int)(pos.y ) / _itemHeight, 0, _rowCount - _rowItemCount);
			int columnPrev = Mathf.Clamp((int)(-_prevFrameScrollPosition.x) / _itemWidth, 0, _columnCount - _columnItemCount);
			int columnNext = Mathf.Clamp((int)(-pos.x ) / _itemWidth, 0, _columnCount - _columnItemCount);

			// The pool is remapped only when the first visible cell changes, not on every pixel of
			// scroll.
			if (rowPrev != rowNext || columnPrev != columnNext) {
				if (_layoutOrder == LayoutOrder.Column) {
					_viewIndex = _columnCount * rowNext + columnNext;

					UpdateTableScroll(rowPrev, rowNext, columnPrev, columnNext, _rowItemCount, _columnItemCount, _columnCount);
				} else {
					_viewIndex = _rowCount * columnNext + rowNext;

					// Row order passes the axes swapped, so UpdateTableScroll treats columns as
					// its rows and uses the row count as the stride of the data index.
					UpdateTableScroll(columnPrev, columnNext, rowPrev, rowNext, _columnItemCount, _rowItemCount, _rowCount);
				}
			} 

			_prevFrameScrollPosition = pos;
		}

		/// <summary>
		/// Treats the pool as a ring of rowItemCount by columnItemCount slots, stored row by row
		/// relative to the window's top-left cell. After the shift, each item either stays inside
		/// the window and keeps its position and data, or falls off one edge and wraps to the
		/// other, where it is moved and refilled. The shift is taken modulo the pool size, so the
		/// mapping is a permutation even for jumps larger than the pool; in that case every item is
		/// refilled.
		/// </summary>
		private void UpdateTableScroll(int baseRowPrev, int baseRowNext, int baseColumnPrev, int baseColumnNext, int rowItemCount, int columnItemCount, int columnCount)
		{
			LegacyUITableViewItemBase[] newItemList = new LegacyUITableViewItemBase[rowItemCount * columnItemCount];
			int deltaRow    = baseRowNext    - baseRowPrev;
			int deltaColumn = baseColumnNext - baseColumnPrev;

			for (int i = 0; i < newItemList.Length; ++i) {
				int row    = i / columnItemCount - deltaRow;
				int column = i % columnItemCount - deltaColumn;

				// C# % keeps the dividend's sign, so the extra addition makes the slot
				// non-negative. With 6 pool rows, a one-row move down puts pool row 0 at -1, and
				// (-1 % 6 + 6) % 6 = 5, so that item is placed at absolute row baseRowNext + 5.
				int newRow = (row % rowItemCount + rowItemCount) % rowItemCount;
				int newColumn = (column % columnItemCount + columnItemCount) % columnItemCount;
				int newIndex = columnItemCount * newRow + newColumn;

				newItemList[newIndex] = _itemList[i];

				// row and column still hold the unwrapped slot, so a value outside the pool range
				// marks an item that wrapped.
				if (row < 0 || rowItemCount <= row || column < 0 || columnItemCount <= column) {
					int rowIndex    = baseRowNext    + newRow;
					int columnIndex = baseColumnNext + newColumn;

					LegacyUITableViewItemBase item = _itemList[i];

					float y = _itemHeight * (rowIndex + 0.5f);		// アイテムの中心位置（縦）
					float x = _itemWidth  * (columnIndex + 0.5f);	// アイテムの中心位置（横）

					if (_layoutOrder == LayoutOrder.Column) {
						item.SetPosition(x, y);
					} else {
						// In Row order the incoming row is really a column, so the axes are
						// swapped back before the item is placed.
						item.SetPosition(_itemWidth * (rowIndex + 0.5f), _itemHeight * (columnIndex + 0.5f));
					}

					// columnCount is the real column count in Column order and the real row count
					// in Row order, matching how _viewIndex is computed.
					int dataIndex = columnCount * rowIndex + columnIndex;
					// The item is identified by its startIndex, which stays with the item while
					// its list position changes.
					_tableViewListener.UpdateItem(item.startIndex, dataIndex);
				}
			}

			for (int i = 0; i < newItemList.Length; ++i) {
				_itemList[i] = newItemList[i];
			}
		}

		public RectTransform GetContentRectTransform()
		{
			return _scrollRect.content;
		}

		public void Init(int xNum, int yNum)
		{
			// Treats every grid cell as holding data.
			Init(xNum, yNum, xNum * yNum);
		}

		public void Init(int xNum, int yNum, int dataNum)
		{
			_viewIndex = 0;
			_prevFrameScrollPosition = new Vector2(0f, 0f);

			// Saves the current scroll position for SetPrevScrollPosition before the reset below
			// discards it; the reset also matches the zeroed per-frame position, so the first
			// UpdateTable call does not remap.
			UpdatePrevPosition();
			ResetScrollPosition();

			// Each step relies on the counts set by the one before. SetItemSize must be called
			// earlier for a new cell size to affect this layout.
			SetItemNum(xNum, yNum, dataNum);
			LocateScrollItems();
			InitItems();
		}
		
		public void Init(int dataNum)
		{
			_viewIndex = 0;
			_prevFrameScrollPosition = new Vector2(0f, 0f);

			UpdatePrevPosition();
			ResetScrollPosition();

			SetDataCount(dataNum);
			// With both counts at zero, LocateScrollItems returns at once and UpdateTable stays
			// idle until the three-argument Init sets them again.
			_columnCount = 0;
			_rowCount    = 0;
			LocateScrollItems();
		}

		/// <summary>
		/// Fills each pool item with the data at its slot's cell, for at most rows × columns items.
		/// In Row order the pool is stored column by column, so slot i sits at row i %
		/// _rowItemCount and column i / _rowItemCount.
		/// </summary>
		private void InitItems() {
			int itemCount = _rowCount * _columnCount;
			for (int i = 0, end = _itemList.Count; i < end; ++i) {
				if (i >= itemCount) {
					break;
				}

				LegacyUITableViewItemBase item = _itemList[i];
				int dataIndex;
				if (_layoutOrder == LayoutOrder.Column) {
					int row    = i / _columnItemCount;
					int column = i % _columnItemCount;
					dataIndex = _columnCount * row + column;
				} else {
					int row    = i % _rowItemCount;
					int column = i / _rowItemCount;
					dataIndex = _rowCount * column + row;
				}
				_tableViewListener.UpdateItem(item.startIndex, dataIndex);
			}
		}

		public void SetRowCount(int rowCount) {
			_rowCount = rowCount;
		}

		public void ClearItems() {
			for (int i = 0, count = _itemList.Count; i < count; ++i) {
				GameObject.DestroyImmediate(_itemList[i].gameObject);
			}
			_itemList.Clear();
		}

		public void AddItem(LegacyUITableViewItemBase item) {
			// startIndex is fixed at add time and travels with the item when UpdateTableScroll
			// reorders the pool, so the listener keeps addressing the same object.
			_itemList.Add(item);
			item.startIndex = _itemList.Count - 1;	// listに追加した順番でインデックスは決まる
			if (_isReuse) {
				LocateScrollItems();
			}
		}

		public void InsertItem(LegacyUITableViewItemBase item) {
			// Shifts every existing id by one so the inserted item can take id 0 without a clash.
			for (int i = 0; i < _itemList.Count; ++i) {
				_itemList[i].startIndex += 1;
			}
			_itemList.Insert(0, item);
			item.startIndex = 0;
			if (_isReuse) {
				LocateScrollItems();
			}
		}

		// コンテンツの大きさを設定する
		public void SetContentSize(float width, float height)
		{
			_scrollRect.content.sizeDelta = new Vector2(width, height);
		}

		private void SetItemNum(int xNum, int yNum, int dataNum)
		{
			// Sets the content size to the full grid: with the default 152 × 72 cells, 4 columns
			// by 3 rows give 608 × 216.
			_scrollRect.content.sizeDelta = new Vector2(_itemWidth * xNum, _itemHeight * yNum);
			SetDataCount(dataNum);
			_columnCount = xNum;
			_rowCount	= yNum;
		}
		
		public void SetLayoutOrder(LayoutOrder layoutOrder)
		{
			if (_layoutOrder == layoutOrder) {
				return;
			}
			_layoutOrder = layoutOrder;

			LocateScrollItems();
		}
		
		public LayoutOrder GetLayoutOrder()
		{
			return _layoutOrder;
		}
		
		public void SetSize(float _width, float _height)
		{
			// Keeps the hit area the same size as the viewport; SetRectMask2DSize and
			// SetBoxCollider2DSize each change only one of them.
			_rectTransform.sizeDelta = new Vector2(_width, _height);
			_collider.size = new Vector2(_width, _height);
		}

		public void SetRectMask2DSize(float _width, float _height)
		{
			_rectTransform.sizeDelta = new Vector2(_width, _height);
		}
		
		public void SetBoxCollider2DSize(float _width, float _height)
		{
			_collider.size = new Vector2(_width, _height);
		}

		public void SetBoxCollider2DOffset(float _offsetX, float _offsetY)
		{
			_collider.offset = new Vector2(_offsetX, _offsetY);

		}
		
		public Vector2 GetSize()
		{
			return _rectTransform.sizeDelta;
		}

		public Vector2 GetContentSize()
		{
			return _scrollRect.content.sizeDelta;
		}
		
		public void SetPosition(float x, float y)
		{
			_rectTransform.anchoredPosition = new Vector2(x, y);
		}
		
		public Vector2 GetPosition()
		{
			return _rectTransform.anchoredPosition;
		}

		public void SetItemSize(int width, int height)
		{
			_itemWidth  = width;
			_itemHeight = height;
		}
	
		private void LocateScrollItems()
		{
			if (_rowCount <= 0 || _columnCount <= 0) {
				return;
			}

			// Sets the pool size to the number of cells the viewport spans, plus one for a partly
			// scrolled cell, capped at the grid size. Example: a viewport height of 288 and a cell
			// height of 72 give (288 + 71) / 72 = 4.98, which truncates to 4, plus 1 = 5 rows.
			_rowItemCount = Mathf.Min((int)((GetSize().y + _itemHeight - 1) / _itemHeight) + 1, _rowCount); 
			_columnItemCount = Mathf.Min((int)((GetSize().x +  _itemWidth - 1) / _itemWidth) + 1, _columnCount);

			// Starts at the center of cell (0,0), then offsets by the row and column of
			// _viewIndex, so a relayout after scrolling puts the pool at the current window.
			Vector2 left_top = new Vector2(_itemWidth / 2, _itemHeight / 2);
			if (_itemList.Count > 0) {
				if (_layoutOrder == LayoutOrder.Column) {
					left_top.x += (_viewIndex % _columnCount) * _itemWidth;
					left_top.y += (_viewIndex / _columnCount) * _itemHeight;
				} else {
					left_top.x += (_viewIndex / _rowCount) * _itemWidth;
					left_top.y += (_viewIndex % _rowCount) * _itemHeight;
				}
			}

			for (int i = 0, end = _itemList.Count; i < end; ++i) {
				LegacyUITableViewItemBase item = _itemList[i];
				// Column order places items left to right and steps down a row after every
				// _columnItemCount items; Row order places them top to bottom and moves right
				// after every _rowItemCount items.
				if (_layoutOrder == LayoutOrder.Column) {
					int column = i % _columnItemCount;
					item.SetPosition(left_top.x + _itemWidth * column, left_top.y);
					if (column == _columnItemCount - 1) {
						left_top.y += _itemHeight;
					}
				} else {
					int row = i % _rowItemCount;
					item.SetPosition(left_top.x, left_top.y + _itemHeight * row);
					if (row == _rowItemCount - 1) {
						left_top.x += _itemWidth;
					}
				}
			}
		}

		public void OnPointerDown(PointerEventData e)
		{
			// Tests the press position, not the current position, against the collider, so all
			// three handlers judge by where the press started.
			if(!_collider.OverlapPoint(e.pressEventCamera.ScreenToWorldPoint(e.pressPosition)))
			{
				return;
			}

			_tableViewListener.OnPointerDown(e, _viewIndex);
			_isPointerDown = true;

			// A drag is measured as content movement from this point, not as pointer movement.
			downScrollPosition = _scrollRect.content.anchoredPosition;
			isDragging = false;

			_isLongPress         = false;
			_pointerDownStartTime = Time.unscaledTime;

			_pointerEventData = e;
		}
		
		public void OnPointerUp(PointerEventData e)
		{
			if(!_collider.OverlapPoint(e.pressEventCamera.ScreenToWorldPoint(e.pressPosition)))
			{
				return;
			}

			_isPointerDown = false;

			// A drag swallows the release callback unless SetDragEndSendPointerUpCallback(true)
			// was called; a long press that has fired swallows it as well.
			if (isDragging && !_dragEndSendPointerUpCallback) {
				return;
			}

			if (_isLongPress) {
				return;
			}

			_tableViewListener.OnPointerUp(e, _viewIndex);
		}

		public void OnDrag(PointerEventData e)
		{
			if(!_collider.OverlapPoint(e.pressEventCamera.ScreenToWorldPoint(e.pressPosition)))
			{
				return;
			}

			if (!isDragging) {
				// Example: content moved by (3, 4) gives 25, which is not above the threshold; (3,
				// 5) gives 34 and starts a drag, after which Update no longer fires a long press.
				if ((downScrollPosition - _scrollRect.content.anchoredPosition).sqrMagnitude > DragThresholdSqr) {
					isDragging = true;
					_isLongPress = false;
				}
			}
		}

		public int GetStartIndex()
		{
			// Returns the id of the item now in pool slot 0; an empty pool makes the indexer
			// throw.
			return _itemList[0].startIndex;
		}
	
		// スクロール位置を返す
		public Vector2 GetScrollPosition()
		{
			// Returns the normalized position (0 to 1), whereas SetScrollPosition takes content
			// units.
			return _scrollRect.normalizedPosition;
		}

		// スクロール位置を設定する
		public void SetScrollNormalizedPosition(float x, float y)
		{
			_scrollRect.normalizedPosition = new Vector2(x, y);
		}

		// 操作を可能にするか
		// 有効：当たりを付ける
		public void SetEnableControl(bool b)
		{
			_collider.enabled = b;
		}

		public void StopMovement()
		{
			_scrollRect.StopMovement();
		}

		public bool GetEnableControl()
		{
			return _collider.enabled;
		}

		// スクロール位置を設定する
		public void SetScrollPosition(float x, float y)
		{
			_scrollRect.content.anchoredPosition = new Vector2(x, y);
		}

		public void SetPrevScrollPosition()
		{
			_scrollRect.content.anchoredPosition = _prevScrollPosition;
		}

		public void UpdatePrevPosition()
		{
			_prevScrollPosition = _scrollRect.content.anchoredPosition;
		}

		public void ResetScrollPosition()
		{
			_scrollRect.content.anchoredPosition = new Vector2(0, 0);
		}

		public void SetScrollAreaEnabled(bool b)
		{
			_scrollRect.enabled = b;
		}

		// スクロールの動きはリストより設定したタイプになる
		public void SetMovementType(ScrollRect.MovementType type)
		{
			_scrollRect.movementType = type;
		}

		// ドラッグしている間の慣性を設定する、慣性が無い場合はマウスを離す時に停止する
		public void SetInertiaEnabled(bool b)
		{
			_scrollRect.inertia = b;
		}

		public void SetReuse(bool b)
		{
			_isReuse = b;
		}

		public void SetDragEndSendPointerUpCallback(bool b)
		{
			_dragEndSendPointerUpCallback = b;
		}

		/// <summary>
		/// Shows or hides pool items by list position, so positions below dataCount are active and
		/// those at or above it are inactive. Example: with a previous count of 10, a new count of
		/// 6 and 8 items, items 6 and 7 are hidden. The last loop also hides extra items when the
		/// count grew.
		/// </summary>
		private void SetDataCount(int dataCount) {
			int prevDataCount = _dataCount;
			if (prevDataCount > dataCount) {
				for (int i = dataCount; i < prevDataCount; ++i) {
					if (i >= _itemList.Count) {
						break;
					}
					_itemList[i].SetActive(false);
				}
			} else if (dataCount > prevDataCount) {
				for (int i = prevDataCount; i < dataCount; ++i) {
					if (i >= _itemList.Count) {
						break;
					}
					_itemList[i].SetActive(true);
				}
			}

			if (_itemList.Count > dataCount) {
				for (int i = dataCount; i < _itemList.Count; ++i) {
					_itemList[i].SetActive(false);
				}
			}

			_dataCount = dataCount;
		}
	}
}
