/*
 * Draws a right-anchored panel that slides in from the right and lists the materials a blueprint
 * needs, under a title, a divider line and a caution box. The panel's root is a
 * LegacyUIAnimationObjectNew, and this object registers itself as that root's loop target so
 * UpdateLoopAnimation reaches the scroll list. The list keeps seven item views: the first is built
 * directly and the rest are cloned from it, and UpdateItem refills a view from its data entry as
 * the list scrolls. SetScrollData replaces the entries, while StartOpenAnimation and
 * StartCloseAnimation also switch the list's input on and off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary> 図面データ: 右側</summary>
	public class LegacyUIHousingEditBlueprintInfo : IUIAnimationLoop, LegacyUITableViewListener
	{
		public const int Width = 546;
		public const int Height = 572;
		public const int ScrollAreaWidth = 432;//400 + 8 * 4
		public const int ScrollAreaHeight = 290;
		private FieldMessageResource _message;
		/// <summary>
		/// Pairs the material data type with its view type; with reuse on, a few views are refilled
		/// rather than one view per entry.
		/// </summary>
		private LegacyUIListBase<UIRoomBlueprintMaterialData, LegacyUIRoomBlueprintMaterial> _scrollArea;
		private LegacyUIAnimationObjectNew _animObject;

		private CustomText _nameText;
		private LegacyUIRawImage _lineImage;
		private LegacyUIRawImage _windowImage;
		private LegacyUIRawImage _windowCenterImage;
		private LegacyUIRawImage _windowTopImage;
		private LegacyUIRawImage _windowBottomImage;
		private LegacyUIRawImage _imageCautionBase;
		private CustomText _textCaution;

		public LegacyUIHousingEditBlueprintInfo(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_message = message;
			_animObject = new LegacyUIAnimationObjectNew(parent, "RoomBlueprintInfo");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animObject.SetAnchor(RectTransformAnchor.Right);
			// Starts hidden; StartOpenAnimation brings it in.
			_animObject.SetActive(false);
			// Registers this object for the loop callback; UpdateLoopAnimation passes the time
			// value on to the scroll list.
			_animObject.SetLoopObject(this);
			RectTransform rt = _animObject.GetTransform();

			CreateWindow(rt, uiCreator);

			_scrollArea = new LegacyUIListBase<UIRoomBlueprintMaterialData, LegacyUIRoomBlueprintMaterial>(rt, "ScrollArea");
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 72, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			// The list calls UpdateItem whenever a reused view needs fresh data.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			// Needs _scrollArea to exist, since the views are created inside its content
			// transform.
			CreateMenuItems(7, uiCreator);

			// _nameText and _textCaution are created in CreateWindow, which must run before these
			// lines.
			_nameText.text = _message.housingNpcuiMessage.GetMessage((int) MsgStorage.StorageMsgId.Blueprint_MaterialTitle);
			_textCaution.text = _message.housingNpcuiMessage.GetMessage((int) MsgStorage.StorageMsgId.Blueprint_MaterialCaution);

			SetSize(Width, Height);
			LocateObjects();
		}
		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}
		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
		}
		/// <summary>
		/// Positions are relative to the animation root, so the children are re-placed each time
		/// the panel moves.
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
			LocateObjects();
		}
		private void LocateObjects()
		{
			_windowTopImage.SetPosition(0, 238);
			// The bottom bar is bottom-anchored; with its 48 height this gives y = 24 + 24 = 48,
			// leaving its lower edge 24 above the panel bottom.
			_windowBottomImage.SetPosition(0, 24 + _windowBottomImage.GetSize().y * 0.5f);
			_nameText.rectTransform.anchoredPosition = new Vector2(0, 245);
			_lineImage.SetPosition(0, 228);
			_imageCautionBase.SetPosition(0, -148);
			_textCaution.SetPosition(0, -148);
			_scrollArea.SetPosition(0, 68);
		}
		/// <summary>
		/// Unity UI draws later siblings on top, so the creation order below is the stacking order:
		/// tiled fill, top and bottom bars, frame, then title, line and caution box. The scroll
		/// list, created afterwards, sits above them all.
		/// </summary>
		private void CreateWindow(RectTransform parent, LegacyUICreator uiCreator)
		{
			Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
			// The tile type repeats the 64x64 source region across the 512x512 fill instead of
			// stretching it.
			_windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_windowCenterImage.SetParent(parent);
			_windowCenterImage.SetImage(commonTexture);
			_windowCenterImage.SetUVPixel(624, 152, 64, 64);
			_windowCenterImage.SetSize(512f, 512f);
			_windowTopImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_windowTopImage.SetParent(parent);
			_windowTopImage.SetImage(commonTexture);
			_windowTopImage.SetUVPixel(656, 592, 8, 48);
			_windowTopImage.SetSize(498f, 48f);
			_windowBottomImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowBottomImage.SetParent(parent);
			_windowBottomImage.SetAnchor(RectTransformAnchor.Bottom);
			_windowBottomImage.SetImage(commonTexture);
			_windowBottomImage.SetUVPixel(656, 640, 8, 48);
			_windowBottomImage.SetNinePatchBorder(0, 40, 0, 0);
			_windowBottomImage.SetSize(498f, 48f);
			_windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowImage.SetParent(parent);
			_windowImage.SetImage(commonTexture);
			_windowImage.SetUVPixel(512, 512, 88, 88);
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			// The frame spans the full 546x572 panel, and its 40-pixel borders surround the
			// smaller 512x512 fill.
			_windowImage.SetSize(Width, Height);
			_nameText = uiCreator.CreateText();
			_nameText.transform.SetParent(parent, false);
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleCenter;
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_lineImage.SetParent(parent);
			_lineImage.SetImage(commonTexture);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8f, 0, 8f, 0);
			_lineImage.SetSize(448f, 8f);
			_imageCautionBase = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_imageCautionBase.SetParent(parent);
			_imageCautionBase.SetImage(commonTexture);
			_imageCautionBase.SetUVPixel(680, 88, 56, 56);
			_imageCautionBase.SetNinePatchBorder(24, 24, 24, 24);
			_imageCautionBase.SetSize(448f, 112f);
			_textCaution = uiCreator.CreateText();
			_textCaution.transform.SetParent(parent, false);
			_textCaution.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_textCaution.alignment = TextAnchor.MiddleLeft;
			_textCaution.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_textCaution.SetFontSize(22);
			// A 400x90 left-aligned text box placed on the 448x112 caution base; LocateObjects
			// puts both at y -148.
			_textCaution.rectTransform.sizeDelta = new Vector2(400, 90);
		}
		private void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.CreateMenuItems(num);
			RectTransform content_rt = _scrollArea.GetContentRectTransform();
			for (int i = 0;i < num; ++i)
			{
				LegacyUIRoomBlueprintMaterial item;
				// Only the first view is built from parts; every later view clones view 0's
				// GameObject. View 0 must already be added to the list (done on the i = 0 pass)
				// before GetItem(0) is read.
				if (i < 1)
				{
					item = new LegacyUIRoomBlueprintMaterial(content_rt, _message);
					item.CreateObjects(uiCreator);
				}
				else
				{
					GameObject go = Object.Instantiate(_scrollArea.GetItem(0).gameObject);
					item = new LegacyUIRoomBlueprintMaterial(_message);
					item.Duplicate(content_rt, go);
				}
				_scrollArea.AddScrollItem(item);
			}
		}
		/// <summary>
		/// Fields are nulled after destruction, so a repeated call skips objects that are already
		/// gone.
		/// </summary>
		public void Destroy()
		{
			if (_scrollArea != null)
			{
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}
		/// <summary>
		/// Passing null leaves the list empty; InitList runs after the data is replaced so the
		/// views show the new entries.
		/// </summary>
		public void SetScrollData(UIRoomBlueprintMaterialData[] a_data)
		{
			_scrollArea.ClearData();
			if (a_data != null)
			{
				for (int i = 0; i < a_data.Length; ++i)
				{
					_scrollArea.AddData(a_data[i]);
				}
			}
			_scrollArea.InitList();
		}
		public void Update()
		{
			_scrollArea.Update();
		}
		/// <summary>
		/// Input is enabled as soon as the animation starts; StartCloseAnimation disables it at
		/// once rather than after the slide finishes.
		/// </summary>
		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}
		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}
		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}
		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
		}
		//アップデートスクロールの受け取り
		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}
		/// <summary>
		/// startIndex selects the reused view and allIndex selects the data entry that view should
		/// now display.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			var item = _scrollArea.GetItem(startIndex);
			var data = _scrollArea.GetData(allIndex);
			item.SetRecipeData(data);
		}

		/// <summary>
		/// Both pointer handlers are empty; the list listener interface requires them.
		/// </summary>
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}
	}
}
