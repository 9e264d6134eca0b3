/*
 * Shows a scrolling, paged list of NPC shop exchange items inside a menu window, with filter and
 * sort buttons in the header. A fixed pool of five row views is created once, and the base list
 * binds data records to those views through UpdateItem as the list scrolls. UpdateItemList copies
 * one page of records into the data list and rebuilds the view. Row taps reach the owner through
 * pointerUpCallBack, and header buttons through the filter and sort callbacks, which Update checks
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class LegacyUINpcShopItemList : LegacyUIListBase<UINpcShopItemData, LegacyUINpcShopItem>, LegacyUITableViewListener
    {
		public delegate void OnPointerUpCallBack(UINpcShopItemData data, LegacyUINpcShopItem.PushedButtonType pushedButtonType);
		public delegate void OnPointerUpSortButtonCallBack();
		
		private const int Width = 552;
		private const int Height = 636;
		private const int ScrollAreaWidth = 512;
		private const int ScrollAreaHeight = 448;
		private const int ButtonIndexFilter = 0;
		private const int ButtonIndexSort = 1;
		private const int ButtonIndexMax = 2;

		public OnPointerUpCallBack pointerUpCallBack = null;
		public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack = null;
		public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack = null;

		public LegacyUIPresentBoxPageControl pageControl;

		private FieldMessageResource _message;
		private LegacyUICreator _uiCreator;
		private LegacyUIMenuWindow _window;
		private LegacyUIRawImage _windowTopUnder;
		/// <summary>
		/// Stored so that TotalizedEnableStatedChanged can keep the list disabled when the outer
		/// state re-enables it.
		/// </summary>
		private bool _enableControl = true;	//	全体コントロールの有効無効のステート
		
		public LegacyUINpcShopItemList(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) : base(uiCanvas.canvasTransform, string.Empty)
		{
			_message = message;
			_uiCreator = uiCreator;

			SetAnchor(RectTransformAnchor.Center);

			_window = new LegacyUIMenuWindow(_rectTransform, uiCreator);

			Object resource = UIResource.getResource(UIPreset.GetCommonTexture());

			_windowTopUnder = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowTopUnder.SetParent(_window.GetRectTransform());
			_windowTopUnder.SetAnchor(RectTransformAnchor.Top);
			_windowTopUnder.SetImage(resource);
			_windowTopUnder.SetUVPixel(ScrollAreaWidth, 216, 104, 64);
			_windowTopUnder.SetNinePatchBorder(48, 0, 48, 0);
			_windowTopUnder.SetPosition(0, -92);

			CreateScrollAreaObject(ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.SetPosition(0, -32);

			CreateMenuItems(5);
			CreateButtons();

			pageControl = new LegacyUIPresentBoxPageControl(_window.GetRectTransform(), uiCreator);
			
			// The scrollbar must be sized before LocateObjects, which positions it using its own
			// width.
			_scrollbar.SetSize(8, 448);

			SetSize(Width, Height);
			
			LocateObjects();
		}

		/// <summary>
		/// The filter button is checked first, so if both buttons report a push in the same frame,
		/// only the filter callback runs. The sound plays even when no callback is assigned.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (_window.GetButton(ButtonIndexFilter).GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				if (pointerUpFilterButtonCallBack != null) {
					pointerUpFilterButtonCallBack();
				}
			} else if (_window.GetButton(ButtonIndexSort).GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				if (pointerUpSortButtonCallBack != null) {
					pointerUpSortButtonCallBack();
				}
			}
		}

		/// <summary>
		/// Copies records startIndex through endIndex inclusive, clamped to the record count. For
		/// example, with startIndex 10, endIndex 19 and 15 records, records 10 to 14 are copied.
		/// Any previous page is cleared first.
		/// </summary>
		public void UpdateItemList(UINpcShopItemDataList list, int startIndex, int endIndex)
		{
			_dataList.Clear();
			for (int i = startIndex, length = Mathf.Min(endIndex + 1, list.records.Count); i < length; ++i) {
				_dataList.Add(list.records[i]);
			}
			CreateList();

			_window.SetTitle(_message.npcShopMenuMessage.GetMessage(NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_TITLE_CHANGE_ITEM));
		}

		/// <summary>
		/// Matches by allIndex rather than by position, so it works for records outside the current
		/// page. The visible row is updated as well, and rows whose views are inactive are skipped.
		/// </summary>
		public void SetSelectedByIndex(bool b, int index)
		{
			for (int i = 0, length = _dataList.Count; i < length; ++i) {
				UINpcShopItemData data = _dataList[i];
				if (data.allIndex == index) {
					data.selected = b;
					break;
				}
			}

			for (int i = 0; i < _itemList.Count; ++i) {
				LegacyUINpcShopItem item = _itemList[i];
				if (!item.IsActive()) {
					continue;
				}
				if (item.data.allIndex == index) {
					item.SetSelected(b);
					break;
				}
			}
		}

		public override void SetSize(float width, float height)
		{
			_rectTransform.sizeDelta = new Vector2(width, height);

			_window.SetSize(width, height);
			_windowTopUnder.SetSize(width, 64);
		}
		
		public override void SetEnableControl(bool b)
		{
			_enableControl = b;
			base.SetEnableControl(b);
			_window.SetEnableControl(b);
			pageControl.SetEnableControl(b);
		}
		
		/// <summary>
		/// A false value always passes through, and a true value becomes _enableControl. The page
		/// control gets the combined state through its own TotalizedEnableStatedChanged instead of
		/// SetEnableControl, so its stored state is not overwritten.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (enable) {
				enable = _enableControl;
			}
			
			base.SetEnableControl(enable);
			_window.SetEnableControl(enable);
			pageControl.TotalizedEnableStatedChanged(enable);
			
		}

		/// <summary>
		/// startIndex picks the row view in the pool and allIndex picks the data record. The
		/// selection highlight is reapplied because a recycled view may still show the previous
		/// record's state.
		/// </summary>
		public override void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUINpcShopItem item = _itemList[startIndex];
			UINpcShopItemData data = _dataList[allIndex];

			item.SetData(data, _message);
			item.SetSelected(data.selected);
		}
		
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}
		
		/// <summary>
		/// The first active row that reports a pushed button gets the callback, and the search then
		/// stops, so at most one row is reported per release.
		/// </summary>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			for (int i = 0; i < _itemList.Count; ++i) {
				LegacyUINpcShopItem item = _itemList[i];
				if (!item.IsActive()) {
					continue;
				}
				
				LegacyUINpcShopItem.PushedButtonType pushedButtonType = item.GetPushedButtonType(e);
				if (pushedButtonType != LegacyUINpcShopItem.PushedButtonType.None) {
					if (pointerUpCallBack != null) {
						pointerUpCallBack(item.data, pushedButtonType);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Only the first row builds its objects. The rest clone its GameObject and attach the
		/// clone under the same scroll content, so the first row must be fully built before the
		/// loop reaches index 1.
		/// </summary>
		public override void CreateMenuItems(int num)
		{
			base.CreateMenuItems(num);

			RectTransform rectTransform = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; ++i) {
				LegacyUINpcShopItem item;
				if (i < 1) {
					item = new LegacyUINpcShopItem(rectTransform);
					item.CreateObjects(_uiCreator);
				} else {
					GameObject go = Object.Instantiate(_itemList[0].gameObject);
					item = new LegacyUINpcShopItem();
					item.Duplicate(rectTransform, go);
				}

				_scrollArea.AddItem(item);
				_itemList.Add(item);
			}
		}

		/// <summary>
		/// The scroll arrows sit just above and below the scroll area, each offset by half the
		/// area's height plus half its own. The scrollbar sits to the right, offset by half of both
		/// widths plus a 2-pixel gap.
		/// </summary>
		protected override void LocateObjects()
		{
			_scrollArrow[0].SetPosition(_scrollArea.GetPosition().x, _scrollArea.GetPosition().y + (_scrollArea.GetSize().y / 2 + _scrollArrow[0].GetSize().y / 2));
			_scrollArrow[1].SetPosition(_scrollArea.GetPosition().x, _scrollArea.GetPosition().y - (_scrollArea.GetSize().y / 2 + _scrollArrow[1].GetSize().y / 2));

			_scrollbar.SetPosition(_scrollArea.GetPosition().x + _scrollArea.GetSize().x / 2 + _scrollbar.GetSize().x / 2 + 2, _scrollArea.GetPosition().y);
		}

		/// <summary>
		/// With width 152 and x positions 0 and 160, the two buttons are 8 pixels apart. They are
		/// then re-anchored to the window top at y -91, and each keeps its x.
		/// </summary>
		private void CreateButtons()
		{
			_window.CreateButtons(ButtonIndexMax);

			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 152);
			_window.SetButtonPosition(ButtonIndexFilter, 0);

			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
			_window.SetButtonSize(ButtonIndexSort, 152);
			_window.SetButtonPosition(ButtonIndexSort, 160);

			for (int i = 0; i < ButtonIndexMax; ++i) {
				_window.GetButton(i).SetAnchor(RectTransformAnchor.Top);
				Vector2 position = _window.GetButton(i).GetPosition();
				_window.GetButton(i).SetPosition(position.x, -91);
			}
		}

		private void CreateList()
		{
			InitList();
			
			ShowEmptyText(_message.npcShopMenuMessage.GetMessage(NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_EMPTY_CHANGE_ITEM), _uiCreator);
		}
    }
}
