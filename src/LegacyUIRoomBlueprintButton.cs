/*
 * Builds one 512 by 136 table-view row for a room blueprint item: name, explanation, item icon,
 * element icon and a selection highlight. As with other list rows, the children are either built
 * by CreateObjects or bound from an existing copy by Duplicate in the same child order.
 * SetRecipeData fills the row and keeps the item in the public uiData field so owners can tell
 * which item a row shows. GetPushedButtonType reports a tap anywhere on the row as Base.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIRoomBlueprintButton : LegacyUITableViewItemBase
	{
		/// <summary>
		/// The whole row counts as a single hit area, so there is only Base or None.
		/// </summary>
		public enum PushedButtonType
		{
			None,
			Base
		}

		public const int Width = 512;

		public const int Height = 136;

		/// <summary>
		/// The item last passed to SetRecipeData.
		/// </summary>
		public UIRoomBlueprintItemData uiData;

		private LegacyUIRawImage _baseImage;

		private LegacyUIRawImage _lineImage;

		private CustomText _itemName;

		private CustomText _itemExplanation;

		private LegacyUIRawImage _selectedImage;

		private LegacyUIRawImage _iconImage;

		private LegacyUIRawImage _elementalIconImage;

		/// <summary>
		/// Used with Duplicate, which supplies the game object and rect transform.
		/// </summary>
		public LegacyUIRoomBlueprintButton()
		{
		}

		public LegacyUIRoomBlueprintButton(RectTransform parent)
			: base(parent)
		{
			base.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			Object resource = Briletro.UIResource.getResource(Briletro.UIPreset.GetCommonTexture());
			Object resource2 = Briletro.UIResource.getResource(Briletro.UIPreset.GetLocalizeTexture());
			Color textColor = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(base.rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			// The background texture and cell depend on the preset. Type2 is also drawn at 0.75
			// alpha.
			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				_baseImage.SetImage(Briletro.UIResource.getResource(Briletro.UIResource.NUM.TITLE_ILLUST_ALPHA));
				_baseImage.SetUVPixel(40, 196, 44, 40);
				_baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
				_baseImage.SetAlphaColor(0.75f);
			}
			else
			{
				_baseImage.SetImage(Briletro.UIResource.getResource(Briletro.UIResource.NUM.LOGO_RES_START));
				_baseImage.SetUVPixel(512, 88, 56, 56);
				_baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			}
			_baseImage.SetSize(512f, 140f);
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_lineImage.SetParent(base.rectTransform);
			_lineImage.SetAnchor(RectTransformAnchor.Center);
			_lineImage.SetImage(resource);
			_lineImage.SetUVPixel(536, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
			_lineImage.SetSize(392f, 8f);
			_lineImage.SetPosition(48f, 17f);
			// No UV cell is set for either icon here; SetRecipeData passes these images to
			// LegacyUIUtil with the icon to show.
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_iconImage.SetParent(base.rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.UpperLeft);
			_iconImage.SetImage(resource2);
			_iconImage.SetSize(48f, 48f);
			_iconImage.SetPosition(72f, -27f);
			// Created after the item icon, so it draws above it where they overlap.
			_elementalIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_elementalIconImage.SetParent(base.rectTransform);
			_elementalIconImage.SetAnchor(RectTransformAnchor.UpperLeft);
			_elementalIconImage.SetImage(resource);
			_elementalIconImage.SetSize(24f, 24f);
			_elementalIconImage.SetPosition(90f, -39f);
			// The highlight matches the background size and starts hidden. It is created after the
			// icons, so it draws over them but under the two texts.
			_selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_selectedImage.SetParent(base.rectTransform);
			_selectedImage.SetAnchor(RectTransformAnchor.Center);
			_selectedImage.SetImage(resource);
			_selectedImage.SetUVPixel(736, 88, 56, 56);
			_selectedImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			_selectedImage.SetSize(512f, 140f);
			_selectedImage.SetActive(false);
			_itemName = uiCreator.CreateClipRectText();
			_itemName.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_itemName.alignment = UnityEngine.TextAnchor.UpperLeft;
			_itemName.transform.SetParent(base.rectTransform, false);
			_itemName.color = textColor;
			_itemName.SetFontSize(22);
			UnityEngine.Vector2 vector = (_itemName.rectTransform.sizeDelta = new UnityEngine.Vector2(264f, 22f));
			// The name box centre is (108+132, -(25+11)) = (240, -36), putting its top-left corner
			// at (108, -25).
			_itemName.rectTransform.anchoredPosition = new UnityEngine.Vector2(108f + vector.x * 0.5f, 0f - (25f + vector.y * 0.5f));
			_itemExplanation = uiCreator.CreateClipRectText();
			_itemExplanation.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_itemExplanation.alignment = UnityEngine.TextAnchor.UpperLeft;
			_itemExplanation.transform.SetParent(base.rectTransform, false);
			_itemExplanation.color = textColor;
			_itemExplanation.SetFontSize(22);
			UnityEngine.Vector2 vector2 = (_itemExplanation.rectTransform.sizeDelta = new UnityEngine.Vector2(286f, 66f));
			// The explanation box centre is (107+143, -(55+33)) = (250, -88), with its top-left
			// corner at (107, -55), beside the icons.
			_itemExplanation.rectTransform.anchoredPosition = new UnityEngine.Vector2(107f + vector2.x * 0.5f, 0f - (55f + vector2.y * 0.5f));
			SetSize(512f, 136f);
		}

		/// <summary>
		/// Reads the children in creation order: base, line, icon, element icon, highlight, name,
		/// explanation. uiData stays unset until SetRecipeData.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			base.rectTransform.SetParent(parent, false);
			int num = 0;
			Transform transform = res.transform;
			_baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_lineImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_iconImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_elementalIconImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_itemName = transform.GetChild(num++).GetComponent<CustomText>();
			_itemExplanation = transform.GetChild(num++).GetComponent<CustomText>();
		}

		public RectTransform GetTransform()
		{
			return base.rectTransform;
		}

		/// <summary>
		/// The item icon always comes from the room blueprint effect type, not from the item
		/// itself. Each icon is shown only when its LegacyUIUtil call returns true, and the
		/// highlight follows data.isSelect.
		/// </summary>
		public void SetRecipeData(UIRoomBlueprintItemData data)
		{
			uiData = data;
			_itemName.text = data.itemData.name;
			_itemExplanation.text = data.itemData.explanation;
			ItemIconType iconType = (ItemIconType)LegacyUIUtil.GetItemIconByCommandEffectType(CommandEffectType.HousingRoomBlueprint);
			bool iconActive = LegacyUIUtil.SetItemIcon(iconType, _iconImage);
			bool elementalIconActive = LegacyUIUtil.SetElementalIcon(data.itemData.elementalType, _elementalIconImage);
			_iconImage.SetActive(iconActive);
			_elementalIconImage.SetActive(elementalIconActive);
			SetSelected(data.isSelect);
		}

		/// <summary>
		/// Hit-tests the row's own rect transform against the screen point, using the camera of the
		/// press.
		/// </summary>
		public PushedButtonType GetPushedButtonType(PointerEventData e)
		{
			PushedButtonType result = PushedButtonType.None;
			if (PushedButtonType.None == result && base.rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				result = PushedButtonType.Base;
			}
			return result;
		}

		/// <summary>
		/// Only toggles the highlight; uiData.isSelect is not updated.
		/// </summary>
		public void SetSelected(bool b)
		{
			_selectedImage.SetActive(b);
		}
	}
}
