/*
 * Shows a pooled, scrolling list of equipment templates in a panel with an equip/add button, a
 * close button and four tool buttons that are shown only while an entry is selected. The owner
 * supplies entries through UpdateItemList, calls Update each frame to poll button pushes, and gets
 * results through the public callback fields. Selection is stored as an index into the list data
 * (_selectedIndex, -1 for none). OnPointerUp toggles it via SelectItem, which also swaps the equip
 * button label and shows or hides the toolbar. UIEquipTemplateMenuItem is one row: the first row
 * is built from scratch and every other row is cloned from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro {
	public class UIEquipTemplateMenu : Briletro.IUIAnimationLoop, LegacyUITableViewListener {

		public delegate void SelectedCallBack(UIEquipListItemData itemData, bool selected);
		public delegate void OnPointerUpCallBack(UIEquipTemplateMenuItem item);
		public delegate void AddTemplateCallBack();

		public delegate void EquipTemplateCallBack(UIEquipTemplateMenuItemData item);

		public delegate void CloseCallBack();

		// Callback
		public UIEquipTemplateMenu.SelectedCallBack selectedCallBack;
		public UIEquipTemplateMenu.OnPointerUpCallBack pointerUpCallBack;
		public UIEquipTemplateMenu.AddTemplateCallBack addTemplateCallBack;
		public UIEquipTemplateMenu.CloseCallBack closeCallBack;
		/// <summary>
		/// When an entry is selected, the equip button passes it here; with no selection,
		/// addTemplateCallBack fires instead. The four callbacks below are driven by the tool
		/// buttons and receive the same selected entry.
		/// </summary>
		public UIEquipTemplateMenu.EquipTemplateCallBack equipTemplateCallBack;
		public UIEquipTemplateMenu.EquipTemplateCallBack overwriteTemplateCallBack;
		public UIEquipTemplateMenu.EquipTemplateCallBack renameTemplateCallBack;
		public UIEquipTemplateMenu.EquipTemplateCallBack moveTemplateCallBack;
		public UIEquipTemplateMenu.EquipTemplateCallBack deleteTemplateCallBack;

        public const float LandscapeWidth = 540;
		public const float LandscapeHeight = 630;
		public const float PortRaitWidth = 540;
		public const float PortRaitHeight = 540;

		private const float Width = 540;
		private const float Height = 630;

		private const int ScrollAreaWidth = 500;
		private const int ScrollAreaHeight = 480;

		/// <summary>
		/// Number of row objects created once in CreateMenuItems. UpdateItem binds any data index
		/// to any row slot, so this counts row objects, not list entries.
		/// </summary>
		private const int ScrollItemNum = 24;
		private const int ScrollColumn = 4;

		private const float HeaderSize = 80;
		private const float FooterSize = 75;

		private const float ButtonWidth = 130;

		/// <summary>
		/// Every value except None and Max is an index into _toolBarButtons. Max sets the array's
		/// size, and None means no tool button was pushed this frame.
		/// </summary>
		private enum ToolButton {
			None = -1,
			Update=0,
			Rename,
			Move,
			Delete,
			Max
		};

		private StatusMenuContext _context;

		/// <summary>
		/// allIndex of the selected entry, or -1 when nothing is selected. UpdateItemList and
		/// deselecting reset it to -1.
		/// </summary>
		private int _selectedIndex = -1;
		private LegacyUICreator _uiCreator;
		private LegacyUIAnimationObjectNew _animObject;

		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _baseFrameImage;

		private LegacyUIListBase<UIEquipTemplateMenuItemData, UIEquipTemplateMenuItem> _scrollArea;

		private LegacyUIRawImageButton _equipButton;
		private LegacyUIRawImageButton _closeButton;
		private LegacyUIRawImageButton[] _toolBarButtons=new LegacyUIRawImageButton[(int)ToolButton.Max];

		public UIEquipTemplateMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator) {
			_context = context;
			_uiCreator = uiCreator;
			UnityEngine.Object baseImageRes = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			_animObject = new LegacyUIAnimationObjectNew(parent, "EquipItemListWindow");
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(_animObject.GetTransform());
			_baseImage.SetImage(baseImageRes);
            //setimageuvpixel
			_baseImage.SetUVPixel(426, 284, 16, 16);
			_baseImage.SetNinePatchBorder(8, 8, 8, 8);
			_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_baseImage.SetAlphaColor(0.75f);

			_baseFrameImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseFrameImage.SetParent(_baseImage.GetRectTransform());
            _baseFrameImage.SetAnchor(RectTransformAnchor.Top);
			_baseFrameImage.SetImage(baseImageRes);
			_baseFrameImage.SetUVPixel(114, 196, 28, 28);
			_baseFrameImage.SetNinePatchBorder(13, 13, 13, 13);
			_baseFrameImage.SetSize(ScrollAreaWidth, ScrollAreaHeight);

			_scrollArea = new LegacyUIListBase<UIEquipTemplateMenuItemData, UIEquipTemplateMenuItem>(_baseImage.GetRectTransform(), "ScrollArea");
			_scrollArea.CreateScrollAreaObject(
                LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 60, ScrollAreaWidth, ScrollAreaHeight,this, uiCreator);
			_scrollArea.SetAnchor(RectTransformAnchor.Top);
			_scrollArea.updateItemCallBack = UpdateItem;
			CreateMenuItems(ScrollItemNum, uiCreator);

			// tool button
			float toolButtonStart = -( ((float)_toolBarButtons.Length)/2 * ButtonWidth)+65f;
			for (int i = 0; i < _toolBarButtons.Length; i++) {
				LegacyUIRawImageButton button = CreateButton(_baseImage.GetRectTransform(), baseImageRes, uiCreator);
				button.SetAnchor(RectTransformAnchor.Top);
				button.SetPosition(toolButtonStart+ButtonWidth*i, -35f);
				// Hidden until SelectItem selects an entry and shows the toolbar.
				button.SetActive(false);
				_toolBarButtons[i] = button;
			}
			GetToolButton(ToolButton.Update).SetText(context.message.statusMenuMessage.GetMessage(14004));
			GetToolButton(ToolButton.Rename).SetText(context.message.statusMenuMessage.GetMessage(14005));
			GetToolButton(ToolButton.Move).SetText(context.message.statusMenuMessage.GetMessage(14006));
			GetToolButton(ToolButton.Delete).SetText(context.message.statusMenuMessage.GetMessage(14007));
			GetToolButton(ToolButton.Delete).baseImage.SetColor(UIGlobal.IMAGE_COLOR_RED);

			// equip button
			_equipButton = CreateButton(_baseImage.GetRectTransform(), baseImageRes, uiCreator);
			_equipButton.SetAnchor(RectTransformAnchor.Bottom);
			_equipButton.SetPosition(-80f, 37f);
			_equipButton.SetSize(ButtonWidth,50);
			_equipButton.SetText(context.message.statusMenuMessage.GetMessage(14003));
			// close button
			_closeButton = CreateButton(_baseImage.GetRectTransform(), baseImageRes, uiCreator);
			_closeButton.SetAnchor(RectTransformAnchor.Bottom);
			// HeaderSize (80) is used as the x offset, which mirrors the equip button at -80.
			_closeButton.SetPosition(HeaderSize, 37f);
			_closeButton.SetSize(ButtonWidth,50);
			_closeButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_closeButton.SetText(context.message.statusMenuMessage.GetMessage(2103));
			// SetSize derives the scroll area height from the panel height and then places the
			// scroll area and frame.
			SetSize (540, 630);
			LocateObjects();
		}

		/// <summary>
		/// Shared style for every button: an orange nine-patch from the given texture, white text,
		/// 130x58, with a 160x80 collider that is larger than the visible image.
		/// </summary>
		private LegacyUIRawImageButton CreateButton(RectTransform parent, UnityEngine.Object texture,LegacyUICreator uiCreator) {
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(parent);
			button.baseImage.SetImage(texture);
			button.baseImage.SetUVPixel(268, 250, 44, 44);
			button.baseImage.SetNinePatchBorder(21, 21, 21, 21);
			button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			button.SetSize(ButtonWidth,58);
			button.SetColliderSize(160f, 80f);
			return button;
		}

		public void SetAnchor(RectTransformAnchor anchor) {
			_animObject.SetAnchor(anchor);
		}
		public void SetAnimationType(LegacyUIAnimationObjectNew.AnimationType animType) {
			_animObject.SetAnimationType(animType);
		}

		/// <summary>
		/// Each field is set to null after it is destroyed, so a second call skips it.
		/// </summary>
		public void Destroy() {
			if (_equipButton != null) {
				_equipButton.Destroy();
				_equipButton = null;
			}
			if (_closeButton != null) {
				_closeButton.Destroy();
				_closeButton = null;
			}
			if (_toolBarButtons != null) {
				for (int i=0; i<_toolBarButtons.Length; i++){
					if (_toolBarButtons [i] != null) {
						_toolBarButtons[i].Destroy ();
						_toolBarButtons [i] = null;
					}
				}
				_toolBarButtons = null;
			}
			if (_baseImage != null) {
				_baseImage.Destroy();
				_baseImage = null;
			}
			if (_baseFrameImage != null) {
				_baseFrameImage.Destroy();
				_baseFrameImage = null;
			}
			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <summary>
		/// Handles at most one control per frame, in priority order: equip, then close, then the
		/// tool buttons. After that it updates every active row and the scroll area.
		/// </summary>
		public void Update() {
			if (_equipButton.GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				// The same button adds a new template when nothing is selected and equips the
				// selected one otherwise. SelectItem swaps the label to match.
				if (_selectedIndex >= 0) {
					if (equipTemplateCallBack != null) {
						var item = _scrollArea.GetData(_selectedIndex);
						equipTemplateCallBack(item);
					}
				} else {
					if (addTemplateCallBack != null) {
						addTemplateCallBack();
					}
				}
			} else if (_closeButton.GetPushedFlag()) {
				SoundManager.PlaySE(1001);
				if (closeCallBack != null) {
					closeCallBack();
				}
			} else {
				var t = GetPushedToolButton();
				if ( t != ToolButton.None) {
					SoundManager.PlaySE(1004);
					// Tool buttons are visible only while _selectedIndex >= 0, so this index
					// points at the current selection.
					var data=_scrollArea.GetData (_selectedIndex);
					switch (t) {
					case ToolButton.Update:
						if (overwriteTemplateCallBack != null) {
							overwriteTemplateCallBack (data);
						}
					break;
					case ToolButton.Rename:
						if (renameTemplateCallBack != null) {
							renameTemplateCallBack (data);
						}
					break;
					case ToolButton.Move:
						if (moveTemplateCallBack != null) {
							moveTemplateCallBack (data);
						}
					break;
					case ToolButton.Delete:
						if (deleteTemplateCallBack != null) {
							deleteTemplateCallBack (data);
						}
					break;
					}
				}
			}

			for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
				if (_scrollArea.GetItem(i).IsActive()) {
					_scrollArea.GetItem(i).Update();
				}
			}
			_scrollArea.Update();
		}

		public bool IsActive() {
			return _animObject.IsActive();
		}

		public void SetSize(float width, float height) {
			_animObject.SetSize(width, height);
			_baseImage.SetSize(width, height);
			// Scroll height is what remains between header and footer: for a height of 630,
			// 630-80-75 = 475. The frame then gets 20 and 17 of padding, giving 520x492.
			_scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth,height-HeaderSize-FooterSize);
			_baseFrameImage.SetSize(_scrollArea.GetScrollAreaSize().x+20, _scrollArea.GetScrollAreaSize().y+17);
			LocateObjects();
		}

		public Vector2 GetSize() {
			return _animObject.GetSize();
		}

		public void SetPosition(float x, float y) {
			_animObject.SetPosition(x, y);
			LocateObjects();
		}

		/// <summary>
		/// Applies the enable state right away to the equip and close buttons and to the list.
		/// SetEnableControl below calls the Reserve variant on the buttons instead.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable) {
			_equipButton.SetEnableControl(enable);
			_closeButton.SetEnableControl(enable);
			_scrollArea.SetEnableControlTableView(enable);
			_scrollArea.SetScrollAreaEnabled(enable);
		}
		public void SetEnableControl(bool b) {
			_equipButton.SetEnableControlReserve(b);
			_closeButton.SetEnableControlReserve(b);
			_scrollArea.SetEnableControlTableView(b);
			_scrollArea.SetScrollAreaEnabled(b);
		}

		private LegacyUIRawImageButton GetToolButton(ToolButton type) {
			return _toolBarButtons[(int)type];
		}
		/// <summary>
		/// Checks every button without stopping early, so if several report a push in the same
		/// frame the highest index wins, e.g. Delete over Update.
		/// </summary>
		private ToolButton GetPushedToolButton() {
			var ret = ToolButton.None;
			for (int i = 0; i < _toolBarButtons.Length; i++) {
				if (_toolBarButtons [i].GetPushedFlag ()) {
					ret = (ToolButton)i;
				}
			}
			return ret;
		}

		/// <summary>
		/// Replaces all entries. It renumbers allIndex to list order, so row numbers are 1-based
		/// positions. It also clears the selection, restores the no-selection equip label, hides
		/// the toolbar and hands the empty-list text to the list base.
		/// </summary>
		public void UpdateItemList(List<UIEquipTemplateMenuItemData> dataList) {
			_selectedIndex = -1;
			for (int i = 0; i < dataList.Count; i++) {
				dataList [i].allIndex = i;
			}
			_scrollArea.SetData(dataList);
			_scrollArea.InitList();
			_scrollArea.ShowEmptyText (_context.message.statusMenuMessage.GetMessage(14019),_uiCreator);
			_equipButton.SetText(_context.message.statusMenuMessage.GetMessage(14003));

			SetToolbarActive(false);
		}

		/// <summary>
		/// Refreshes the row that is bound to this exact object, compared by reference. If no
		/// pooled row shows it, nothing changes.
		/// </summary>
		public void UpdateItemByData(UIEquipTemplateMenuItemData itemData) {
			for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
				UIEquipTemplateMenuItem item = _scrollArea.GetItem (i);
				if (item.GetData () == itemData) {
					item.SetData (itemData);
					break;
				}
			}
		}

		/// <summary>
		/// Called by the list base: startIndex picks the pooled row and allIndex picks the data
		/// entry. The highlight is set from _selectedIndex, so a reused row does not keep an old
		/// highlight.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex) {
			UIEquipTemplateMenuItem item = _scrollArea.GetItem (startIndex);
			UIEquipTemplateMenuItemData data = _scrollArea.GetData (allIndex);
			item.SetData (data);
			item.SetSelected (_selectedIndex==allIndex);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex) {
			
		}

		/// <summary>
		/// Toggles selection. Example: with entry 2 selected, picking entry 5 highlights 5, clears
		/// entry 2's flag and highlight, shows the toolbar and sets _selectedIndex to 5. Picking 5
		/// again gives num = -1, so 5 is cleared and the toolbar is hidden.
		/// </summary>
		private void SelectItem(UIEquipTemplateMenuItem item) {
			var num = 0;
			var data = item.GetData ();
			if (_selectedIndex != data.allIndex) {
				data.selected = true;
				item.SetSelected (true);
				num = data.allIndex;
			} else {
				num = -1;
			}
			if (_selectedIndex >= 0) {
				UIEquipTemplateMenuItemData lastSelectedData =_scrollArea.GetData (_selectedIndex);
				lastSelectedData.selected = false;
				// Only the row currently showing the old entry needs its highlight removed. If
				// that entry is scrolled out of view, UpdateItem sets the right highlight when it
				// comes back.
				for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
					UIEquipTemplateMenuItem currentItem = _scrollArea.GetItem (i);
					if (!currentItem.IsActive ())
						continue;
					if (currentItem.GetData () == lastSelectedData) {
						currentItem.SetSelected (false);
						break;
					}
				}
			}
			if (num >= 0) {
				SoundManager.PlaySE(1004);
				_equipButton.SetText(_context.message.statusMenuMessage.GetMessage(14002));
				SetToolbarActive(true);
			} else {
				SoundManager.PlaySE(1001);
				_equipButton.SetText(_context.message.statusMenuMessage.GetMessage(14003));
				SetToolbarActive(false);
			}
			_selectedIndex = num;

		}

		/// <summary>
		/// Only a press inside a row's button image counts, not anywhere on the row. The first
		/// active row that matches is selected and the loop stops.
		/// </summary>
		public void OnPointerUp(PointerEventData e, int viewIndex) {
			for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
				UIEquipTemplateMenuItem item = _scrollArea.GetItem (i);
				if (!item.IsActive ())
					continue;

				if (item.GetPushedFlag (e)) {
					SelectItem (item);
					return;
				}
			}
		}

		/// <summary>
		/// Builds the row pool. Row 0 is constructed and styled normally; every later row is an
		/// Instantiate copy of row 0's GameObject, which Duplicate then rebinds by child index.
		/// </summary>
		private void CreateMenuItems(int num, LegacyUICreator uiCreator) {
			_scrollArea.CreateMenuItems (num);
			RectTransform contentArea = _scrollArea.GetContentRectTransform ();
			for (int i = 0; i < num; i++) {
				UIEquipTemplateMenuItem item;
				if (i < 1) {
					item = new UIEquipTemplateMenuItem(contentArea, _context.message);
					item.CreateObjects(uiCreator);
				} else {
					GameObject current = MonoBehaviour.Instantiate(_scrollArea.GetItem(0 ).gameObject);
					item = new UIEquipTemplateMenuItem(_context.message);
					item.Duplicate(contentArea, current);
				}
				_scrollArea.AddScrollItem(item);
			}
		}

		/// <summary>
		/// The scroll area is anchored to the panel top, so its centre sits HeaderSize plus half
		/// its height below the top: for a height of 475, -80-237.5 = -317.5. The frame is centred
		/// on the same point.
		/// </summary>
		private void LocateObjects() {
			_scrollArea.SetPosition(0f, -HeaderSize-_scrollArea.GetScrollAreaSize().y*0.5f);
			_baseFrameImage.SetPosition(_scrollArea.GetPosition().x, _scrollArea.GetPosition().y);
		}

		private void SetToolbarActive(bool b) {
			for (int i = 0; i < _toolBarButtons.Length; i++) {
				_toolBarButtons[i].SetActive(b);
			}
		}

		public bool IsAnimation() {
			return _animObject.IsAnimation();
		}

		/// <summary>
		/// Controls are enabled when opening starts and disabled when closing starts, not when the
		/// animation ends.
		/// </summary>
		public void StartOpenAnimation() {
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}

		public void StartCloseAnimation() {
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		public void CloseImmediate() {
			_animObject.CloseImmediate();
		}

		public void UpdateLoopAnimation(float t) {
			_scrollArea.UpdateLoopAnimation(t);
		}
	}

	/// <summary>
	/// One template entry. allIndex is its position in the list, set by UpdateItemList; its row
	/// shows allIndex+1 and the name.
	/// </summary>
	public class UIEquipTemplateMenuItemData {
		public int allIndex;
		public int itemIndex;
		public bool selected;

		public string name;
	}
	public class UIEquipTemplateMenuItem :LegacyUITableViewItemBase{
		public const int Width = 500, Height = 60;
		private FieldMessageResource _message;
		private UIEquipTemplateMenuItemData _data;

		private CustomText _numberText;
		private CustomText _nameText;

		private LegacyUIRawImage _selectedImage;
		private LegacyUIRawImage _buttonImage;

		private CustomText _buttonText;

		/// <summary>
		/// Used for cloned rows. Duplicate must run before any other member is used, because it
		/// supplies the GameObject and the child references.
		/// </summary>
		public UIEquipTemplateMenuItem(FieldMessageResource message) {
			_message = message;
		}

		public UIEquipTemplateMenuItem(RectTransform parent, FieldMessageResource message) : base(parent) {
			_message = message;
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}
		public void CreateObjects(LegacyUICreator uiCreator) {
			UnityEngine.Object textureRes = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			// Children are parented in this order: button image, selected image, number text, name
			// text, button text. Duplicate reads them back by child index, so reordering or
			// inserting children here breaks cloned rows.
			_buttonImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			_buttonImage.SetAnchor(RectTransformAnchor.Right);
			_buttonImage.SetParent(rectTransform);
			_buttonImage.SetImage(textureRes);
			_buttonImage.SetUVPixel(40, 196, 40, 40);
			_buttonImage.SetNinePatchBorder(19, 19, 19, 19);
			_buttonImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			_buttonImage.SetSize(120, 50);
			_buttonImage.SetPosition(-65f, 0f);

			_selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			_selectedImage.SetParent(rectTransform);
			_selectedImage.SetAnchor(RectTransformAnchor.Center);
			_selectedImage.SetImage(textureRes);
			_selectedImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			_selectedImage.SetUVPixel(348, 244, 24, 24);
			_selectedImage.SetNinePatchBorder(11, 11, 11, 11);
			// The highlight covers the whole 500x60 row and starts hidden; SetSelected turns it on
			// and off.
			_selectedImage.SetSize(Width,Height);
			_selectedImage.SetActive(false);

			_numberText = CreateText(uiCreator);
			_numberText.alignment = TextAnchor.MiddleLeft;
			_numberText.rectTransform.anchoredPosition = new Vector2(20, 0);

			_nameText = CreateText(uiCreator);
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.rectTransform.anchoredPosition = new Vector2(60, 0);

			_buttonText = uiCreator.CreateClipRectText();
			_buttonText.rectTransform.SetAnchor(RectTransformAnchor.Right);
			_buttonText.alignment = TextAnchor.MiddleCenter;
			_buttonText.transform.SetParent(rectTransform, false);
			_buttonText.color = UIGlobal.IMAGE_COLOR_WHITE;
			_buttonText.SetFontSize(22);
			_buttonText.rectTransform.sizeDelta = new Vector2(330, 22);
			_buttonText.rectTransform.anchoredPosition = new Vector2(-65f, 0f);
			_buttonText.text = _message.statusMenuMessage.GetMessage(14008);
			SetSize(Width, Height);
		}

		private CustomText CreateText(LegacyUICreator uiCreator) {
			CustomText text = uiCreator.CreateClipRectText();
			text.rectTransform.SetAnchor(RectTransformAnchor.Left);
			text.transform.SetParent(rectTransform, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(20);
			text.rectTransform.sizeDelta = new Vector2(0f, 20f);
			return text;
		}

		/// <summary>
		/// Takes a copy of a row that is already instantiated and re-parents it without keeping its
		/// world position.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res) {

			_parent = parent;

			gameObject = res;

			rectTransform = res.GetComponent<RectTransform>();

            rectTransform.SetParent(parent, false);


			int i = 0;
			Transform ts = res.transform;
			_buttonImage = new LegacyUIRawImage(ts.GetChild(i++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(ts.GetChild(i++).GetComponent<RawImage>());
			_numberText = ts.GetChild(i++).GetComponent<CustomText>();
			_nameText = ts.GetChild(i++).GetComponent<CustomText>();

			_buttonText = ts.GetChild(i++).GetComponent<CustomText>();
		}

		public RectTransform GetTransform() {
			return rectTransform;
		}

		public UIEquipTemplateMenuItemData GetData() {
			return _data;
		}

		/// <summary>
		/// The number text is 1-based: allIndex 0 shows as 1.
		/// </summary>
		public void SetData(UIEquipTemplateMenuItemData data) {
			_data = data;
			_numberText.text = (_data.allIndex+1).ToString();
			_nameText.text = _data.name;
		}

		public void SetSelected(bool b) {
			_selectedImage.SetActive(b);
		}

		/// <summary>
		/// Hit-tests only the right-side button image against the pointer's screen position, using
		/// the camera that handled the press.
		/// </summary>
		public bool GetPushedFlag(PointerEventData e) {
			bool flag = false;
			if (RectTransformExtension.RectangleContainsScreenPoint(_buttonImage.GetRectTransform(), e.position, e.pressEventCamera)) {
				flag = true;
			}
			return flag;
		}

		public void Update() {

		}
	}
}
