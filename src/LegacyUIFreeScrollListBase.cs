/*
 * Shows a scrollable list built on a free-scroll table view, with a vertical and a horizontal
 * scrollbar, four scroll arrows and an optional empty-list message. CreateScrollAreaObject must
 * run before every other method, since they all use the table view, bars and arrows it creates.
 * Data entries and item objects live in separate lists, and only the data count feeds InitList and
 * ShowEmptyText. After an Init call, InitScrollBar shows or hides each bar by comparing area size
 * with content size. Update then toggles the arrows from the scroll position, and
 * UpdateLoopAnimation pushes the arrows outward by an eased offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// スクロールアイテムリスト
	/// </summary>
	public class LegacyUIFreeScrollListBase<DATA, ITEM> : LegacyUIObjectBase where ITEM : LegacyUITableViewItemBase {
		/// <summary> バーの幅 </summary>
		private const int ScrollbarWidth = 8;
		/// <summary>
		/// Largest extra distance, in UI units, that UpdateLoopAnimation adds to each arrow's
		/// offset from the area edge.
		/// </summary>
		private const float AnimArrowDelta = 5f;

		private LegacyUIFreeScrollTableView _scrollArea;
		private LegacyUIScrollbar _vScrollbar;
		private LegacyUIScrollbar _hScrollbar;
		/// <summary>
		/// Slot 0 sits above the area and slot 1 below it; slot 2 sits to the left and slot 3 to
		/// the right, as SetScrollArrowPosition places them.
		/// </summary>
		private LegacyUIRawImage[] _scrollArrow = new LegacyUIRawImage[4];
		private CustomText _emptyListText = null;
		/// <summary>
		/// Extra arrow offset from UpdateLoopAnimation, added on top of _arrowOffset every time the
		/// arrows are placed.
		/// </summary>
		private float _arrowAnimDelta = 0f;
		private float _arrowOffset = 0.0f; //スクロール矢印をずらしたい場合に使う

		/// <summary>
		/// SetData stores the caller's list itself, not a copy, so AddData, RemoveData, SortData
		/// and ClearData then change that caller's list.
		/// </summary>
		private List<DATA> _dataList = new List<DATA>();
		/// <summary>
		/// AddItem and AddScrollItem both append here, so GetItem indexes follow the order items
		/// were added.
		/// </summary>
		private List<ITEM> _itemList = new List<ITEM>();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">Parent</param>
		/// <param name="name">Name</param>
		/// <returns>Newされたクラス</returns>
		public LegacyUIFreeScrollListBase(RectTransform parent, string name) : base(parent, name) { }

		/// <summary>
		/// スクロールエリアを作成
		/// </summary>
		/// <param name="itemWidth">アイテム幅</param>
		/// <param name="itemHeigh">アイテム高さ</param>
		/// <param name="areaWidth">領域幅</param>
		/// <param name="areaHeight">領域高さ</param>
		/// <param name="listener">リスナー</param>
		/// <param name="uiCreator">UICreator</param>
		public void CreateScrollAreaObject(int itemWidth, int itemHeight, int areaWidth, int areaHeight, LegacyUITableViewListener listener, LegacyUICreator uiCreator) {
			// Falls back to Column layout order.
			CreateScrollAreaObject(LegacyUIFreeScrollTableView.LayoutOrder.Column, itemWidth, itemHeight, areaWidth, areaHeight, listener, uiCreator);
		}

		/// <summary>
		/// スクロールエリアを作成
		/// </summary>
		/// <param name="layoutOrder">表示列</param>
		/// <param name="itemWidth">アイテム幅</param>
		/// <param name="itemHeigh">アイテム高さ</param>
		/// <param name="areaWidth">領域幅</param>
		/// <param name="areaHeight">領域高さ</param>
		/// <param name="listener">リスナー</param>
		/// <param name="uiCreator">UICreator</param>
		public void CreateScrollAreaObject(LegacyUIFreeScrollTableView.LayoutOrder layoutOrder, int itemWidth, int itemHeight, int areaWidth, int areaHeight, LegacyUITableViewListener listener, LegacyUICreator uiCreator) {
			// The table view becomes a child of this object, and both bars and all arrow pairs
			// share that parent.
			GameObject res_obj = uiCreator.CreateFreeScrollTableView();
			res_obj.transform.SetParent(gameObject.transform, false);
			_scrollArea = res_obj.GetComponent<LegacyUIFreeScrollTableView>();
			_scrollArea.SetLayoutOrder(layoutOrder);
			_vScrollbar = new LegacyUIScrollbar(this.gameObject.transform, LegacyUIScrollbar.ScrollDirection.Vertical, uiCreator);
			_hScrollbar = new LegacyUIScrollbar(this.gameObject.transform, LegacyUIScrollbar.ScrollDirection.Horizontal, uiCreator);
			var vertical_arrows = uiCreator.CreateScrollArrows(gameObject.transform, true);
			var horizontal_arrows = uiCreator.CreateScrollArrows(gameObject.transform, false);
			_scrollArrow[0] = vertical_arrows[0];
			_scrollArrow[1] = vertical_arrows[1];
			_scrollArrow[2] = horizontal_arrows[0];
			_scrollArrow[3] = horizontal_arrows[1];

			// Both bars start hidden, and InitScrollBar later shows the ones whose content
			// overflows.
			_vScrollbar.SetActive(false);
			_hScrollbar.SetActive(false);
			// Both bars take the thickness first and the length second, which is why
			// SetScrollArrowPosition reads the horizontal bar's thickness from GetSize().x.
			_vScrollbar.SetSize(ScrollbarWidth, areaHeight);
			_hScrollbar.SetSize(ScrollbarWidth, areaWidth);
			_scrollArea.SetItemSize(itemWidth, itemHeight);
			_scrollArea.SetSize(areaWidth, areaHeight);
			_scrollArea.SetTableViewListener(listener);
			// Must follow _scrollArea.SetSize, because arrow and bar positions are derived from
			// the area's size.
			SetScrollArrowPosition();
		}

		public void SetLongPressListener(UITableViewLongPressListener listener) {
			_scrollArea.SetLongPressListener(listener);
		}

		public void SetReuse(bool b) {
			_scrollArea.SetReuse(b);
		}

		/// <summary>
		/// アイテムを削除
		/// </summary>
		public void ClearMenuItem() {
			_scrollArea.ClearItems();
			_itemList.Clear();
		}

		/// <summary>
		/// メニューを作成
		/// </summary>
		public void CreateMenuItems(int num) {
			_scrollArea.ClearItems();
			_itemList.Clear();
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public override void Destroy() {
			// The table view's items are cleared before this GameObject is destroyed.
			_scrollArea.ClearItems();
			GameObject.DestroyImmediate(gameObject);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update() {
			// スクロール促進矢印
			if (_scrollArea.GetContentSize().y > _scrollArea.GetSize().y) {
				// Arrows appear only while content overflows the area. Arrow 0 shows while y is
				// below 1 and arrow 1 while y is above 0, so at y = 1 only the lower arrow shows,
				// at y = 0 only the upper one, and in between both.
				_scrollArrow[0].SetActive(_scrollArea.GetScrollPosition().y < 1f);
				_scrollArrow[1].SetActive(_scrollArea.GetScrollPosition().y > 0f);
				// The bar is fed the content's raw anchored position, not the value read by the
				// arrow checks above.
				_vScrollbar.SetScrollPosition(_scrollArea.GetContentRectTransform().anchoredPosition.y);
			} else {
				_scrollArrow[0].SetActive(false);
				_scrollArrow[1].SetActive(false);
			}

			if (_scrollArea.GetContentSize().x > _scrollArea.GetSize().x) {
				// Arrow 2 (left) shows while x is above 0 and arrow 3 (right) while x is below 1.
				_scrollArrow[2].SetActive(_scrollArea.GetScrollPosition().x > 0f);
				_scrollArrow[3].SetActive(_scrollArea.GetScrollPosition().x < 1f);
				_hScrollbar.SetScrollPosition(_scrollArea.GetContentRectTransform().anchoredPosition.x);
			} else {
				_scrollArrow[2].SetActive(false);
				_scrollArrow[3].SetActive(false);
			}
		}

		/// <summary>
		/// サイズ設定
		/// </summary>
		/// <param name="width">幅</param>
		/// <param name="height">高さ</param>
		public override void SetSize(float width, float height) {
			base.SetSize(width, height);
		}

		/// <summary>
		/// 位置セット
		/// </summary>
		/// <param name="x">X座標</param>
		/// <param name="y">Y座標</param>
		public override void SetPosition(float x, float y) {
			base.SetPosition(x, y);
			// Arrows and bars are placed relative to this object, so they must be re-placed after
			// it moves.
			LocateObjects();
		}

		/// <summary>
		/// オブジェクトの位置調整
		/// </summary>
		private void LocateObjects() {
			SetScrollArrowPosition();
		}

		/// <summary>
		/// アクティブをセット
		/// </summary>
		/// <param name="b">true:表示 false:非表示</param>
		public override void SetActive(bool b) {
			base.SetActive(b);
			// Turning on shows all four arrows whatever the scroll state, and the next Update or
			// InitScrollBar hides the ones not needed.
			for (int i = 0; i < _scrollArrow.Length; i++) {
				_scrollArrow[i].SetActive(b);
			}
		}

		/// <summary>
		/// 操作の有効化/無効化
		/// </summary>
		/// <param name="b">true:有効 false:無効</param>
		public override void SetEnableControl(bool b) {
			_scrollArea.SetEnableControl(b);
		}

		/// <summary>
		/// TableView の操作の有効化/無効化
		/// </summary>
		/// <param name="b">true:有効 false:無効</param>
		public void SetEnableControlTableView(bool b) {
			// Unlike SetEnableControl, this switches the table view component's enabled flag
			// directly.
			_scrollArea.enabled = b;
		}

		//////////////////////////////////////////////////////////////////////////////////////////////
		// スクロール位置を現在の位置に肩代わり
		// ※ スクロールリストを作り直す前に自分自身の x, y 情報を退避して、復帰させる。
		// ※ スクロールリスト用のレイアウトを分けられる構造になれば本質的に解決するはず。
		//=========================================================================================
		public void SetPrevScrollPosition() {
			_scrollArea.SetPrevScrollPosition();
		}

		///////////////////////////////////////////////////////////////////////////////////////////
		// データ
		//=========================================================================================
		public void ClearData() {
			_dataList.Clear();
		}

		public void SetData(List<DATA> dataList) {
			_dataList = dataList;
		}

		public void AddData(DATA data) {
			_dataList.Add(data);
		}

		public void RemoveData(int index) {
			// List.RemoveAt throws ArgumentOutOfRangeException when index is outside 0..Count-1;
			// GetData and GetItem do the same.
			_dataList.RemoveAt(index);
		}

		public int GetDataCount() {
			return _dataList.Count;
		}

		public DATA GetData(int index) {
			return _dataList[index];
		}

		public void SortData(System.Comparison<DATA> sort) {
			// List.Sort is not stable, so entries that compare equal may change order.
			_dataList.Sort(sort);
		}

		public ITEM GetItem(int index) {
			return _itemList[index];
		}

		public int GetItemCount() {
			return _itemList.Count;
		}

		///////////////////////////////////////////////////////////////////////////////////////////
		// スクロールエリア内に余白を作成することが可能
		//=========================================================================================
		public void AddItem(ITEM item) {
			// Records the item without giving it to the table view, whereas AddScrollItem does
			// both.
			_itemList.Add(item);
		}

		public void AddScrollItem(ITEM item) {
			_scrollArea.AddItem(item);
			_itemList.Add(item);
		}

		public RectTransform GetContentRectTransform() {
			return _scrollArea.GetContentRectTransform();
		}

		///////////////////////////////////////////////////////////////////////////////////////////
		// 示したアイテム数分のスクロールリストを作成
		//=========================================================================================
		public void InitList() {
			// One column and one row per entry: five entries give Init(1, 5, 5).
			// InitListHorizontal swaps these to Init(5, 1, 5).
			InitList(1, _dataList.Count, _dataList.Count);
		}

		public void InitListHorizontal() {
			InitList(_dataList.Count, 1, _dataList.Count);
		}

		public void InitList(int column, int row, int dataNum) {
			_scrollArea.Init(column, row, dataNum);
			InitScrollObjects();
		}

		public void InitListSpecify() {
			_scrollArea.Init(_dataList.Count);
			InitScrollObjects();
		}

		public void InitScrollBar() {
			// Using >= means equal sizes hide the bar: with a 400-high area, content of 400 hides
			// it and 401 shows it. This branch only hides arrows; Update is what turns them on.
			if (_scrollArea.GetSize().y >= _scrollArea.GetContentSize().y) {
				_scrollArrow[0].SetActive(false);
				_scrollArrow[1].SetActive(false);
				_vScrollbar.SetActive(false);
			} else {
				_vScrollbar.SetActive(true);
				_vScrollbar.SetScrollAreaSize(_scrollArea.GetSize().y, _scrollArea.GetContentSize().y);
			}

			if (_scrollArea.GetSize().x >= _scrollArea.GetContentSize().x) {
				_scrollArrow[2].SetActive(false);
				_scrollArrow[3].SetActive(false);
				_hScrollbar.SetActive(false);
			} else {
				_hScrollbar.SetActive(true);
				_hScrollbar.SetScrollAreaSize(_scrollArea.GetSize().x, _scrollArea.GetContentSize().x);
			}
		}

		private void InitScrollObjects() {
			InitScrollBar();
		}

		/**
		 * スクロールエリアサイズを返す
		 */
		public Vector2 GetScrollAreaSize() {
			return _scrollArea.GetSize();
		}

		/**
		 * コンテンツのサイズを手動で設定する
		 */
		public void SetScrollContentSize(float contentWidth, float contentHeight) {
			_scrollArea.SetContentSize(contentWidth, contentHeight);
			// Bar thumbs are resized for the new content size, but their visibility stays as
			// InitScrollBar last left it.
			_vScrollbar.SetScrollAreaSize(_scrollArea.GetSize().y, _scrollArea.GetContentSize().y);
			_hScrollbar.SetScrollAreaSize(_scrollArea.GetSize().x, _scrollArea.GetContentSize().x);
		}

		/**
		 * ScrollableAreaとScrollbarのサイズを手動で設定する
		 */
		public void SetScrollAreaAndScrollbarSize(float areaWidth, float areaHeight) {
			// The bars get the new area size directly because _scrollArea still holds the old one
			// until the last line. The arrows are not re-placed here.
			_vScrollbar.SetSize(ScrollbarWidth, areaHeight);
			_vScrollbar.SetScrollAreaSize(areaHeight, _scrollArea.GetContentSize().y);
			_hScrollbar.SetSize(ScrollbarWidth, areaWidth);
			_hScrollbar.SetScrollAreaSize(areaWidth, _scrollArea.GetContentSize().x);
			_scrollArea.SetSize(areaWidth, areaHeight);
		}

		/**
		 * コンテンツのサイズを取得
		 */
		public Vector2 GetContentSize() {
			return _scrollArea.GetContentSize();
		}

		///////////////////////////////////////////////////////////////////////////////////////////
		// スクロールエリア内に無項目表示テキスト操作
		//=========================================================================================
		public void ShowEmptyText(string text, LegacyUICreator uiCreator) {
			// アイテムが有る場合は非表示
			if (_dataList.Count > 0) {
				if (_emptyListText != null) _emptyListText.gameObject.SetActive(false);
			} else {
				// 空メッセージが未作成なら作成
				if (_emptyListText == null) {
					// The message is created once and then reused; later calls only change its
					// text and visibility.
					_emptyListText = uiCreator.CreateText();
					_emptyListText.rectTransform.SetAnchor(RectTransformAnchor.LeftMiddle);
					_emptyListText.alignment = TextAnchor.UpperLeft;
					_emptyListText.transform.SetParent(_scrollArea.transform, false);
					_emptyListText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					_emptyListText.SetFontSize(22);
					_emptyListText.rectTransform.anchoredPosition = new Vector2(50, -50);
				}

				_emptyListText.text = text;
				_emptyListText.gameObject.SetActive(true);
			}
		}

		/**
		 * スクロール位置セット
		 * <param name="x">スクロールポジションX</param>
		 * <param name="y">スクロールポジションY</param>
		 */
		public void SetScrollPosition(float x, float y) {
			_scrollArea.SetScrollPosition(x, y);
		}

		/** 
		 * レイアウト配置の作成を固定化する。
		 * ※出来る限り最初に一度だけ呼び出してください。
		 * デフォルトでは順番を固定化しない(ただし、最後の一行は乱れるため、うまくスクロールしません。位置もおかしくなる)
		 * <param name="LayoutOrder">レイアウト作成順</param>
		 */
		public void SetLayoutOrder(LegacyUIFreeScrollTableView.LayoutOrder layoutOrder) {
			_scrollArea.SetLayoutOrder(layoutOrder);
		}

		public void SetScrollAreaEnabled(bool b) {
			_scrollArea.SetScrollAreaEnabled(b);
		}

		/**
		 * スクロール矢印のオフセットをセット
		 * <param name="offset">設定したいオフセット</param>
		 */
		public void SetArrowOffset(float offset) {
			_arrowOffset = offset;    //スクロール矢印をずらしたい場合に使う
		}

		/**
		 * スクロール位置を最後に設定
		 */
		private void SetScrollPositionLast() {
			float last = 0;
			if (_scrollArea.GetLayoutOrder() == LegacyUIFreeScrollTableView.LayoutOrder.Column) {
				if (_scrollArea.GetContentSize().y >= _scrollArea.GetSize().y) last = _scrollArea.GetContentSize().y - _scrollArea.GetSize().y;
				_scrollArea.SetScrollPosition(0, last);
			} else {
				if (_scrollArea.GetContentSize().x >= _scrollArea.GetSize().x) last = _scrollArea.GetContentSize().x - _scrollArea.GetSize().x;
				_scrollArea.SetScrollPosition(last, 0);
			}
		}

		/**
		 * スクロール促進矢印のポジションをセット
		 */
		private void SetScrollArrowPosition() {
			// Positions are relative to the area's center. With a 400×300 area and a 20-high
			// arrow, the top arrow sits at y = 150 + 10 + offsets. The vertical bar sits at x =
			// 200 + half its thickness + 2.
			Vector2 size = _scrollArea.GetSize() * 0.5f;

			// The half-height of arrow 0 is also used as the gap for the left and right arrows.
			float arrow_h = _scrollArrow[0].GetSize().y * 0.5f;
			_scrollArrow[0].SetPosition(0, size.y + arrow_h + _arrowOffset + _arrowAnimDelta);
			_scrollArrow[1].SetPosition(0, -(size.y + arrow_h) - _arrowOffset - _arrowAnimDelta);

			_vScrollbar.SetPosition(size.x + _vScrollbar.GetSize().x / 2 + 2f, 0f);

			_scrollArrow[2].SetPosition(-(size.x + arrow_h) - _arrowOffset - _arrowAnimDelta, 0);
			_scrollArrow[3].SetPosition(size.x + arrow_h + _arrowOffset + _arrowAnimDelta, 0);

			_hScrollbar.SetPosition(0f, -(size.y + _hScrollbar.GetSize().x / 2 + 2f));
		}

		public void UpdateLoopAnimation(float t) {
			// At t = 0 the offset is the full 5, and at t = 1 it falls to 0, easing out.
			// LocateObjects then re-places the arrows so the change shows.
			_arrowAnimDelta = MathHelper.Lerp(AnimArrowDelta, 0, EaseHelper.QuadEaseOut(t));
			LocateObjects();
		}
	}
}
