/*
 * Shows GachaDataList records in a vertical table view that recycles four row objects, with a
 * scrollbar and up and down arrows. UpdateItemList wraps each record in UIGachaItemData, and
 * CreateList fills the first visible rows. The table gets this object as its listener, so its
 * UpdateItem and pointer callbacks pass through to the listener given by SetTableViewListener.
 * Update keeps the arrows and scrollbar in step with the scroll and ticks the active rows.
 */
namespace Briletro
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class LegacyUIGachaItemList : LegacyUITableViewListener
	{
		/// <summary>
		/// The constructor and CreateList use the literal 4 for the row count; keep them equal to
		/// this value.
		/// </summary>
		private const int ShowMenuNum = 4;

		/// <summary>
		/// Shared by every row; Destroy calls deleteAll on it.
		/// </summary>
		private UIResourceManager _uiResourceManager = new UIResourceManager(10);

		private LegacyUITableView _scrollArea;

		private LegacyUIScrollbar _scrollbar;

		private RectTransform _rectTransform;

		private LegacyUIRawImage _scrollUpperArrowImage;

		private LegacyUIRawImage _scrollLowerArrowImage;

		private List<LegacyUIGachaItem> _itemList = new List<LegacyUIGachaItem>();

		/// <summary>
		/// One entry per record, indexed by data index, while _itemList holds only the recycled row
		/// views.
		/// </summary>
		private List<UIGachaItemData> _dataList = new List<UIGachaItemData>();

		private FieldMessageResource _message;

		/// <summary>
		/// Receives the forwarded table callbacks; while null they are dropped.
		/// </summary>
		private LegacyUITableViewListener _listener;

		public LegacyUIGachaItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_message = message;
			Object iconImage = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			GameObject table = uiCreator.CreateTableView();
			table.transform.SetParent(parent, false);
			_rectTransform = table.transform as RectTransform;
			_scrollArea = table.GetComponent<LegacyUITableView>();
			_scrollArea.SetScrollDirection(LegacyUITableView.ScrollDirection.Vertical);
			// 232 is also the row height that MoveByGachaId and MoveByGroupGachaId multiply by the
			// index.
			_scrollArea.SetItemSize(504, 232);
			_scrollArea.SetTableViewListener(this);
			_scrollUpperArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_scrollUpperArrowImage.SetParent(parent);
			_scrollUpperArrowImage.SetAnchor(RectTransformAnchor.Center);
			_scrollUpperArrowImage.SetImage(iconImage);
			_scrollUpperArrowImage.SetUVPixel(496, 16, 16, 8);
			_scrollUpperArrowImage.SetSize(16f, 8f);
			_scrollUpperArrowImage.SetActive(false);
			_scrollLowerArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_scrollLowerArrowImage.SetParent(parent);
			_scrollLowerArrowImage.SetAnchor(RectTransformAnchor.Center);
			_scrollLowerArrowImage.SetImage(iconImage);
			// Both arrows use the same image region; the lower one is turned 180 degrees to point
			// the other way.
			_scrollLowerArrowImage.SetRotation(180f);
			_scrollLowerArrowImage.SetUVPixel(496, 16, 16, 8);
			_scrollLowerArrowImage.SetSize(16f, 8f);
			_scrollLowerArrowImage.SetActive(false);
			_scrollbar = new LegacyUIScrollbar(parent, LegacyUIScrollbar.ScrollDirection.Vertical, uiCreator);
			// Row 0 is built from scratch and the other rows are clones of it.
			CreateMenuItems(4, uiCreator);
		}

		/// <summary>
		/// Clears the table before destroying its GameObject; SetActive dereferences _rectTransform
		/// afterwards, so call nothing else on this object after Destroy.
		/// </summary>
		public void Destroy()
		{
			_scrollArea.ClearItems();
			if (_rectTransform != null)
			{
				GameObject.DestroyImmediate(_rectTransform.gameObject);
				_rectTransform = null;
			}
			_uiResourceManager.deleteAll();
			_listener = null;
		}

		public void Update()
		{
			UpdateScrollArea();
			for (int i = 0; i < _itemList.Count; i++)
			{
				LegacyUIGachaItem item = _itemList[i];
				if (item.IsActive())
				{
					item.Update();
				}
			}
		}

		public void SetPrevScrollPosition()
		{
			_scrollArea.SetPrevScrollPosition();
		}

		/// <summary>
		/// Stores the same GachaData objects in record order, then resets the table to the new
		/// count.
		/// </summary>
		public void UpdateItemList(GachaDataList list)
		{
			_dataList.Clear();
			for (int i = 0; i < list.records.Count; i++)
			{
				GachaData item = list.records[i];
				var uiItem = new UIGachaItemData(item);
				_dataList.Add(uiItem);
			}
			CreateList();
		}

		/// <summary>
		/// Only Default and Free entries match by gacha_id; the offset is index times row height,
		/// so index 3 scrolls to 696. Returns false and leaves the scroll alone when nothing
		/// matches.
		/// </summary>
		public bool MoveByGachaId(int viewGachaId)
		{
			bool flag = false;
			for (int i = 0; i < _dataList.Count; i++)
			{
				UIGachaItemData data = _dataList[i];
				GachaData item = data.gachaData;
				if (item.gachaType == GachaType.Default || item.gachaType == GachaType.Free)
				{
					if (item.gacha_id == viewGachaId)
					{
						_scrollArea.SetScrollPosition(0f, i * 232);
						flag = true;
						break;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Step-up entries match by groupGachaId instead, with the same offset rule.
		/// </summary>
		public bool MoveByGroupGachaId(int viewGachaId)
		{
			bool flag = false;
			for (int i = 0; i < _dataList.Count; i++)
			{
				UIGachaItemData data = _dataList[i];
				GachaData item = data.gachaData;
				if (item.gachaType == GachaType.Stepup && item.groupGachaId == viewGachaId)
				{
					_scrollArea.SetScrollPosition(0f, i * 232);
					flag = true;
					break;
				}
			}
			return flag;
		}

		public void SetActive(bool b)
		{
			_rectTransform.gameObject.SetActive(b);
		}

		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
		}

		public bool GetEnableControl()
		{
			return _scrollArea.GetEnableControl();
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			_scrollArea.SetEnableControl(enable);
		}

		/// <summary>
		/// No animation runs; the list is just shown, and StartCloseAnimation just hides it.
		/// </summary>
		public void StartOpenAnimation()
		{
			SetActive(true);
		}

		public void StartCloseAnimation()
		{
			SetActive(false);
		}

		public void SetTableViewListener(LegacyUITableViewListener listener)
		{
			_listener = listener;
		}

		public UIGachaItemData GetData(int index)
		{
			return _dataList[index];
		}

		public int GetDataCount()
		{
			return _dataList.Count;
		}

		public LegacyUIGachaItem GetItem(int index)
		{
			return _itemList[index];
		}

		public int GetItemCount()
		{
			return _itemList.Count;
		}

		public LegacyUITableView GetScrollArea()
		{
			return _scrollArea;
		}

		public void SetScrollAreaPosition(float x, float y)
		{
			_scrollArea.SetPosition(x, y);
		}

		public void SetScrollAreaAndScrollbarSize(float areaWidth, float areaHeight)
		{
			_scrollbar.SetSize(8f, areaHeight);
			_scrollArea.SetSize(areaWidth, areaHeight);
		}

		/// <summary>
		/// Reads the current area size, so call it after SetScrollAreaAndScrollbarSize; a height of
		/// 400 and offset 10 put the arrows at y 210 and -210.
		/// </summary>
		public void SetArrowOffset(float arrowOffset)
		{
			_scrollUpperArrowImage.SetPosition(0f, _scrollArea.GetSize().y / 2f + arrowOffset);
			_scrollLowerArrowImage.SetPosition(0f, -(_scrollArea.GetSize().y / 2f + arrowOffset));
		}

		/// <summary>
		/// Puts the scrollbar to the right of the area: width 504, bar width 8 and offset 4 give x
		/// = 252 + 4 + 4 = 260.
		/// </summary>
		public void SetScrollbarOffset(float offset)
		{
			_scrollbar.SetPosition(_scrollArea.GetSize().x / 2f + _scrollbar.GetSize().x / 2f + offset, 0f);
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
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

		/// <summary>
		/// Clearing first keeps a second call from adding duplicates; later rows instantiate row
		/// 0's GameObject, so row 0 must exist first.
		/// </summary>
		private void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.ClearItems();
			_itemList.Clear();
			RectTransform areaTransform = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++)
			{
				LegacyUIGachaItem item;
				if (i < 1)
				{
					item = new LegacyUIGachaItem(areaTransform, _uiResourceManager, _message);
					item.CreateObjects(uiCreator);
				}
				else
				{
					GameObject clone = Object.Instantiate(_itemList[0].gameObject);
					item = new LegacyUIGachaItem(_uiResourceManager, _message);
					item.Duplicate(areaTransform, clone);
				}
				_scrollArea.AddItem(item);
				_itemList.Add(item);
			}
		}

		/// <summary>
		/// Fills at most four rows; the view index wraps the table's start index, so start 2 and i
		/// 3 give view 1. Rows are filled through _listener, so set it before UpdateItemList or
		/// they stay empty.
		/// </summary>
		private void CreateList()
		{
			_scrollArea.Init(1, _dataList.Count);
			for (int i = 0; i < 4; i++)
			{
				if (i >= _dataList.Count)
				{
					break;
				}
				int dataIndex = i;
				int viewIndex = (_scrollArea.GetStartIndex() + i) % 4;
				UpdateItem(viewIndex, dataIndex);
			}
			InitScrollBar();
		}

		/// <summary>
		/// When the content fits in the area, the arrows and scrollbar are hidden; otherwise the
		/// scrollbar is shown and sized from both heights, and UpdateScrollArea handles the arrows.
		/// </summary>
		private void InitScrollBar()
		{
			if (_scrollArea.GetSize().y >= _scrollArea.GetContentSize().y)
			{
				_scrollUpperArrowImage.SetActive(false);
				_scrollLowerArrowImage.SetActive(false);
				_scrollbar.SetActive(false);
				return;
			}
			_scrollbar.SetActive(true);
			_scrollbar.SetScrollAreaSize(_scrollArea.GetSize().y, _scrollArea.GetContentSize().y);
		}

		/// <summary>
		/// Does nothing when the content fits. A y of 1 or more hides the upper arrow and 0 or less
		/// hides the lower one, so both show only in between.
		/// </summary>
		private void UpdateScrollArea()
		{
			if (_scrollArea.GetContentSize().y <= _scrollArea.GetSize().y)
			{
				return;
			}
			if (_scrollArea.GetScrollPosition().y >= 1f)
			{
				_scrollUpperArrowImage.SetActive(false);
			}
			else
			{
				_scrollUpperArrowImage.SetActive(true);
			}
			if (_scrollArea.GetScrollPosition().y <= 0f)
			{
				_scrollLowerArrowImage.SetActive(false);
			}
			else
			{
				_scrollLowerArrowImage.SetActive(true);
			}
			_scrollbar.SetScrollPosition(_scrollArea.GetContentRectTransform().anchoredPosition.y);
		}
	}
}
