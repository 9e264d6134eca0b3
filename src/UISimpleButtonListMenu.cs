using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// A column of menu buttons that opens and closes by zooming. AddData queues a button,
	/// CreateList builds the column and sizes the menu to it, and a press on an enabled button is
	/// reported through pointerUpCallBack.
	/// </summary>
	public class UISimpleButtonListMenu : LegacyUITableViewListener
	{
		public delegate void OnPointerUpCallBack(UISystemMenuItemData data);

		private const int Margin = 16;

		public OnPointerUpCallBack pointerUpCallBack;

		private LegacyUIAnimationObjectNew _animationObject;
		private LegacyUIListBase<UISystemMenuItemData, UISystemMenuItem> _scrollArea;
		private LegacyUICreator _uiCreator;
		private bool _enableControl = true;
		// the height the owner gave the menu (SetSize), which the list keeps within; 0: as tall as its rows
		private float _maxHeight;

		public UISimpleButtonListMenu(RectTransform parent, LegacyUICreator uiCreator)
		{
			_uiCreator = uiCreator;
			_animationObject = new LegacyUIAnimationObjectNew(parent, "SimpleButtonListMenu");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.Zoom);
			_scrollArea = new LegacyUIListBase<UISystemMenuItemData, UISystemMenuItem>(_animationObject.GetTransform(), "ScrollArea");
			_scrollArea.CreateScrollAreaObject(UISystemMenuItem.Width, UISystemMenuItem.Height, UISystemMenuItem.Width, UISystemMenuItem.Height, this, uiCreator);
			_scrollArea.updateItemCallBack = UpdateItem;
			_animationObject.SetActive(false);
		}

		public void Destroy()
		{
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
		}

		public void Update()
		{
			_scrollArea.Update();
		}

		public void ClearData()
		{
			_scrollArea.ClearData();
		}

		public void AddData(int type, string title)
		{
			UISystemMenuItemData data = new UISystemMenuItemData();
			data.allIndex = _scrollArea.GetDataCount();
			data.itemType = type;
			data.title = title;
			_scrollArea.AddData(data);
		}

		/// <summary>
		/// One button view a data row; the area shows them all, or scrolls (drag) when they are taller than the size set before.
		/// </summary>
		public void CreateList()
		{
			int count = _scrollArea.GetDataCount();
			_scrollArea.ClearMenuItem();
			_scrollArea.CreateMenuItems(count);
			RectTransform content = _scrollArea.GetContentRectTransform();
			// the table lays its rows from the content's top edge down, and a scroll of 0 is the content's top at the area's top
			content.SetAnchor(RectTransformAnchor.TopCenter);
			content.pivot = new Vector2(0.5f, 1.0f);
			for (int i = 0; i < count; ++i)
			{
				UISystemMenuItem item = new UISystemMenuItem(content);
				// the table view places rows from the content's top left (its own anchor would put them half a list lower)
				item.SetAnchor(RectTransformAnchor.TopLeft);
				item.CreateObjects(_uiCreator);
				_scrollArea.AddScrollItem(item);
			}
			float height = count * UISystemMenuItem.Height;
			float areaHeight = _maxHeight > Margin * 2 ? Mathf.Min(height, _maxHeight - Margin * 2) : height;
			_scrollArea.SetScrollAreaSize(UISystemMenuItem.Width, areaHeight);
			_scrollArea.SetContentSize(UISystemMenuItem.Width, height);
			_scrollArea.InitList();
			_animationObject.SetSize(UISystemMenuItem.Width + Margin * 2, areaHeight + Margin * 2);
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
			_scrollArea.GetItem(startIndex).SetData(_scrollArea.GetData(allIndex));
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			if (!_enableControl || _animationObject.IsAnimation())
			{
				return;
			}
			for (int i = 0; i < _scrollArea.GetItemCount(); ++i)
			{
				UISystemMenuItem item = _scrollArea.GetItem(i);
				if (item.IsActive() && item.GetPushedFlag(e))
				{
					if (pointerUpCallBack != null) pointerUpCallBack(item.itemData);
					return;
				}
			}
		}

		public RectTransform GetButtonTransform(int type)
		{
			for (int i = 0; i < _scrollArea.GetItemCount(); ++i)
			{
				UISystemMenuItem item = _scrollArea.GetItem(i);
				if (item.itemData != null && item.itemData.itemType == type)
				{
					return item.GetTransform();
				}
			}
			return null;
		}

		/// <summary>
		/// A disabled button stays in the list, greyed out, and ignores presses.
		/// </summary>
		public void SetEnableControlByType(int type, bool b)
		{
			for (int i = 0; i < _scrollArea.GetDataCount(); ++i)
			{
				UISystemMenuItemData data = _scrollArea.GetData(i);
				if (data.itemType == type) data.enable = b;
			}
			for (int i = 0; i < _scrollArea.GetItemCount(); ++i)
			{
				UISystemMenuItem item = _scrollArea.GetItem(i);
				if (item.itemData != null && item.itemData.itemType == type) item.SetData(item.itemData);
			}
		}

		public void SetEnableControl(bool b)
		{
			_enableControl = b;
			_scrollArea.SetEnableControl(b);
		}

		public void TotalizedEnableStatedChanged(bool b)
		{
			SetEnableControl(b);
		}

		public void SetSize(float width, float height) { _maxHeight = height; _animationObject.SetSize(width, height); }
		public Vector2 GetSize() { return _animationObject.GetSize(); }
		public void SetPosition(float x, float y) { _animationObject.SetPosition(x, y); }
		public void SetActive(bool b) { _animationObject.SetActive(b); }
		public bool IsActive() { return _animationObject.IsActive(); }
		public bool IsAnimation() { return _animationObject.IsAnimation(); }
		public void StartOpenAnimation() { _animationObject.StartOpenAnimation(); }
		public void StartCloseAnimation() { _animationObject.StartCloseAnimation(); }

		/// <summary>
		/// Nothing moves while the menu rests open.
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
		}
	}
}
