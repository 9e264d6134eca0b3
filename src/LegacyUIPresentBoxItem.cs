/*
 * Builds and fills one row of a present box list: a framed panel with an item icon, name, count,
 * description, rarity display, optional reward date, time limit label and a single action button.
 * A row gets its child objects either from CreateObjects, which makes them from scratch, or from
 * Duplicate, which rebinds them by child index on a copied GameObject, so both must keep the same
 * child order. After that the setters write text, pick textures and toggle visibility. SetEnabled
 * shows or hides the button, and the same flag decides whether GetPushedButtonFlag reports presses
 * on it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIPresentBoxItem : LegacyUITableViewItemBase
	{
		public enum ButtonType
		{
			Use
		}
		/// <summary>
		/// Width and Height equal the size CreateObjects applies last through SetSize.
		/// </summary>
		public const int Width = 512;
		public const int Height = 136;
		private FieldMessageResource _message;
		private LegacyUIPresentBoxItem.ButtonType _buttonType;
		/// <summary>
		/// Created with the row so that both CreateObjects and Duplicate can fill it in place.
		/// </summary>
		private LegacyUIRarity _rarity = new LegacyUIRarity();
		/// <summary>
		/// SetIcon reads this, so it must be assigned before SetIcon is called; its inner itemData
		/// may be null.
		/// </summary>
		public UIPresentBoxItemData itemData;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _lineImage;
		private CustomText _itemName;
		private CustomText _itemStack;
		private CustomText _itemExplanation;
		private CustomText _useButtonText;
		private LegacyUIRawImage _useButton;
		private CustomText _rewardText;
		private LegacyUIRawImage _iconImage;
		private LegacyUIRawImage _elementalIconImage;
		private CustomText _limitTimeText;
		private LegacyUIRawImage _limitTimeBaseImage;
		/// <summary>
		/// Set only by SetEnabled; GetPushedButtonFlag ignores the button while this is false.
		/// </summary>
		private bool _enabled;
		/// <summary>
		/// Stores only the message resource; rectTransform and the children are bound later by
		/// Duplicate.
		/// </summary>
		public LegacyUIPresentBoxItem(FieldMessageResource message)
		{
			this._message = message;
		}
		public LegacyUIPresentBoxItem(RectTransform parent, FieldMessageResource message) : base(parent)
		{
			this._message = message;
			// Left-top anchoring lets the owning list place rows by their top-left corner.
			this.rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
		}
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// Every image except the icon takes its pixels from this one texture, and each
			// SetUVPixel call selects a region of it.
			UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
			Color normalTextColor = UIPreset.GetNormalTextColor();
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._baseImage.SetParent(this.rectTransform);
			this._baseImage.SetAnchor(RectTransformAnchor.Center);
			this._baseImage.SetImage(resource);
			// A 56x56 region with 24-pixel borders is stretched to 512x140 here; the SetSize call
			// at the end resets it to 512x136.
			this._baseImage.SetUVPixel(512, 88, 56, 56);
			this._baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			this._baseImage.SetSize(512f, 140f);
			this._lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._lineImage.SetParent(this.rectTransform);
			this._lineImage.SetAnchor(RectTransformAnchor.Center);
			this._lineImage.SetImage(resource);
			this._lineImage.SetUVPixel(536, 496, 24, 8);
			this._lineImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
			this._lineImage.SetSize(392f, 8f);
			this._lineImage.SetPosition(48f, 17f);
			// No UV region or border is set here; SetButtonType supplies them, so the button looks
			// unset until SetButtonType runs.
			this._useButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._useButton.SetParent(this.rectTransform);
			this._useButton.SetAnchor(RectTransformAnchor.RightBottom);
			this._useButton.SetImage(resource);
			this._useButton.SetSize(104f, 48f);
			this._useButton.SetPosition(-76f, 56f);
			this._limitTimeBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._limitTimeBaseImage.SetParent(this.rectTransform);
			this._limitTimeBaseImage.SetAnchor(RectTransformAnchor.RightBottom);
			this._limitTimeBaseImage.SetImage(resource);
			this._limitTimeBaseImage.SetUVPixel(800, 328, 24, 24);
			this._limitTimeBaseImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
			this._limitTimeBaseImage.SetSize(120f, 24f);
			this._limitTimeBaseImage.SetPosition(-76f, 20f);
			// The rarity display adds its own children at this point, between the limit-time base
			// and the icon, and Duplicate depends on that position.
			this._rarity.CreateObjects(this.rectTransform, uiCreator);
			this._rarity.SetAnchor(RectTransformAnchor.LeftTop);
			this._rarity.SetPosition(120f, -16f);
			// No texture is set on the icon here; SetIcon chooses the texture and region later.
			this._iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this._iconImage.SetParent(this.rectTransform);
			this._iconImage.SetAnchor(RectTransformAnchor.LeftTop);
			this._iconImage.SetSize(48f, 48f);
			this._iconImage.SetPosition(72f, -27f);
			this._elementalIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this._elementalIconImage.SetParent(this.rectTransform);
			this._elementalIconImage.SetAnchor(RectTransformAnchor.LeftTop);
			this._elementalIconImage.SetImage(resource);
			this._elementalIconImage.SetSize(24f, 24f);
			this._elementalIconImage.SetPosition(90f, -39f);
			this._itemName = uiCreator.CreateClipRectText();
			this._itemName.rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
			this._itemName.alignment = TextAnchor.UpperLeft;
			this._itemName.transform.SetParent(this.rectTransform, false);
			this._itemName.color = normalTextColor;
			this._itemName.SetFontSize(22);
			Vector2 vector = new Vector2(264f, 22f);
			this._itemName.rectTransform.sizeDelta = vector;
			// Each anchored position is the wanted top-left offset plus half the size, e.g. x =
			// 108 + 264 * 0.5 = 240 and y = -(25 + 11) = -36, which puts the box's top-left corner
			// at (108, -25) from the anchor.
			this._itemName.rectTransform.anchoredPosition = new Vector2(108f + vector.x * 0.5f, -(25f + vector.y * 0.5f));
			this._itemStack = uiCreator.CreateClipRectText();
			this._itemStack.rectTransform.SetAnchor(RectTransformAnchor.RightTop);
			this._itemStack.alignment = TextAnchor.UpperRight;
			this._itemStack.transform.SetParent(this.rectTransform, false);
			this._itemStack.color = normalTextColor;
			this._itemStack.SetFontSize(22);
			Vector2 vector2 = new Vector2(44f, 22f);
			this._itemStack.rectTransform.sizeDelta = vector2;
			// Anchored right-top, the x grows leftward: -(28 + 22) = -50 puts the right edge 28
			// pixels in from the row's right side.
			this._itemStack.rectTransform.anchoredPosition = new Vector2(-(28f + vector2.x * 0.5f), -(30f + vector2.y * 0.5f));
			this._itemExplanation = uiCreator.CreateClipRectText();
			this._itemExplanation.rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
			this._itemExplanation.alignment = TextAnchor.UpperLeft;
			this._itemExplanation.transform.SetParent(this.rectTransform, false);
			this._itemExplanation.color = normalTextColor;
			this._itemExplanation.SetFontSize(22);
			// The height is three times the 22-pixel name height, 66, leaving room for three lines
			// of description.
			Vector2 vector3 = new Vector2(286f, 0f + vector.y * 3f);
			this._itemExplanation.rectTransform.sizeDelta = vector3;
			this._itemExplanation.rectTransform.anchoredPosition = new Vector2(19f + vector3.x * 0.5f, -(55f + vector3.y * 0.5f));
			this._useButtonText = uiCreator.CreateClipRectText();
			this._useButtonText.transform.SetParent(this.rectTransform, false);
			this._useButtonText.rectTransform.SetAnchor(RectTransformAnchor.RightBottom);
			this._useButtonText.alignment = TextAnchor.MiddleCenter;
			this._useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._useButtonText.SetOutlineEnabled(true);
			this._useButtonText.SetFontSize(22);
			Vector2 vector4 = new Vector2(66f, 22f);
			this._useButtonText.rectTransform.sizeDelta = vector4;
			// Anchored right-bottom: x = -(44 + 33) = -77 and y = 47 + 11 = 58, so the label lies
			// over the button placed at (-76, 56).
			this._useButtonText.rectTransform.anchoredPosition = new Vector2(-(44f + vector4.x * 0.5f), 47f + vector4.y * 0.5f);
			this._rewardText = uiCreator.CreateClipRectText();
			this._rewardText.transform.SetParent(this.rectTransform, false);
			this._rewardText.rectTransform.SetAnchor(RectTransformAnchor.RightTop);
			this._rewardText.alignment = TextAnchor.UpperRight;
			this._rewardText.color = normalTextColor;
			this._rewardText.SetFontSize(16);
			Vector2 vector5 = new Vector2(272f, 16f);
			this._rewardText.rectTransform.sizeDelta = vector5;
			// x = 8 - 136 = -128, so the 272-wide box reaches 8 pixels past the right anchor.
			this._rewardText.rectTransform.anchoredPosition = new Vector2(8f - vector5.x * 0.5f, -(8f + vector5.y * 0.5f));
			this._limitTimeText = uiCreator.CreateClipRectText();
			this._limitTimeText.transform.SetParent(this.rectTransform, false);
			this._limitTimeText.rectTransform.SetAnchor(RectTransformAnchor.RightBottom);
			this._limitTimeText.alignment = TextAnchor.MiddleCenter;
			this._limitTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._limitTimeText.SetFontSize(16);
			Vector2 vector6 = new Vector2(80f, 16f);
			this._limitTimeText.rectTransform.sizeDelta = vector6;
			this._limitTimeText.rectTransform.anchoredPosition = new Vector2(-(36f + vector6.x * 0.5f), 12f + vector6.y * 0.5f);
			// This runs after _baseImage exists, which the SetSize override needs.
			this.SetSize(512f, 136f);
		}
		/// <summary>
		/// Reads the children by position in the order CreateObjects made them: four images, the
		/// rarity display's children, the icon, the elemental icon, then six texts. Adding or
		/// moving a child in CreateObjects means changing this order to match.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);
			int num = 0;
			Transform transform = res.transform;
			this._baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			this._lineImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			this._useButton = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			this._limitTimeBaseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			// num is passed by ref so the rarity display moves it past however many children it
			// owns.
			this._rarity.Duplicate(transform, ref num);
			// The icon is wrapped as ClipRect, the same image type CreateObjects gives it.
			this._iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, transform.GetChild(num++).GetComponent<RawImage>());
			this._elementalIconImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			this._itemName = transform.GetChild(num++).GetComponent<CustomText>();
			this._itemStack = transform.GetChild(num++).GetComponent<CustomText>();
			this._itemExplanation = transform.GetChild(num++).GetComponent<CustomText>();
			this._useButtonText = transform.GetChild(num++).GetComponent<CustomText>();
			this._rewardText = transform.GetChild(num++).GetComponent<CustomText>();
			this._limitTimeText = transform.GetChild(num++).GetComponent<CustomText>();
		}
		public RectTransform GetTransform()
		{
			return this.rectTransform;
		}
		/// <summary>
		/// Also stretches the base frame to the new size; _baseImage must already exist, so call
		/// this only after CreateObjects or Duplicate.
		/// </summary>
		public override void SetSize(float _width, float _height)
		{
			base.SetSize(_width, _height);
			this._baseImage.SetSize(_width, _height);
		}
		public void SetItemName(string text)
		{
			this._itemName.text = text;
		}
		public void SetItemStack(string text)
		{
			this._itemStack.text = text;
		}
		public void SetItemExplanation(string text)
		{
			this._itemExplanation.text = text;
		}
		public void SetRareRank(int rareRank)
		{
			this._rarity.SetRareRank(rareRank);
		}
		public void SetAwaken(ItemAwakenType awakenType)
		{
			this._rarity.SetAwaken(awakenType);
		}
		/// <summary>
		/// 86400 and 3600 are one day and one hour in seconds. A non-negative time is shown in its
		/// largest whole unit, rounded down (ten days left shows 10). A negative time uses message 204.
		/// </summary>
		public void SetLimitTime(int time)
		{
			string text;
			if (time >= 86400)
			{
				text = TextUtil.Replace(this._message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_DAY_LIMIT), (time / 86400).ToString());
			}
			else if (time >= 3600)
			{
				text = TextUtil.Replace(this._message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_HOUR_LIMIT), (time / 3600).ToString());
			}
			else if (time >= 0)
			{
				// Integer division rounds down to whole minutes, so 59 seconds shows 0 and 3599
				// seconds shows 59.
				text = TextUtil.Replace(this._message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_MINUTE_LIMIT), (time / 60).ToString());
			}
			else
			{
				text = this._message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_NO_LIMIT);
			}
			this._limitTimeText.text = text;
		}
		public void SetRewardTime(int time)
		{
			// The value packs three parts in decimal digits: 10203 gives 1, 2 and 3, which go to
			// GetTimeStringYMD in that order.
			int num = time / 10000;
			if (num > 0)
			{
				int num2 = time % 10000 / 100;
				int num3 = time % 100;
				this._rewardText.text = TextUtil.Replace(this._message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_REWARD_TIME), TextUtil.GetTimeStringYMD(num, num2, num3));
				this._rewardText.SetActive(true);
			}
			else
			{
				// Any value below 10000, including zero and negatives, gives a first part of 0 or
				// less and hides the reward text.
				this._rewardText.SetActive(false);
			}
		}
		public void SetIcon()
		{
			// Tries the icon sources in a fixed order and keeps the first that succeeds: material
			// category, item icon type, gem, kariGold, casino medal, gold, then a generic image.
			bool flag = false;
			if (this.itemData.itemData != null && this.itemData.itemData.materialCategory != MaterialCategory.None)
			{
				// The texture is set before the helper or SetUVPixel picks a region, because the
				// region refers to that texture.
				global::UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
				this._iconImage.SetImage(resource);
				flag = LegacyUIUtil.SetItemIconByMaterialCategory(this.itemData.itemData.materialCategory, this._iconImage);
			}
			if (!flag && this.itemData.itemIconType != ItemIconType.None)
			{
				global::UnityEngine.Object resource2 = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);
				this._iconImage.SetImage(resource2);
				flag = LegacyUIUtil.SetItemIcon(this.itemData.itemIconType, this._iconImage);
			}
			if (!flag && this.itemData.gem > 0)
			{
				global::UnityEngine.Object resource3 = UIResource.getResource(UIPreset.GetCommonTexture());
				this._iconImage.SetImage(resource3);
				this._iconImage.SetUVPixel(800, 816, 56, 56);
				flag = true;
			}
			if (!flag && this.itemData.kariGold > 0)
			{
				global::UnityEngine.Object resource4 = UIResource.getResource(UIPreset.GetCommonTexture());
				this._iconImage.SetImage(resource4);
				this._iconImage.SetUVPixel(856, 816, 56, 56);
				flag = true;
			}
			if (!flag && this.itemData.casinoMedal > 0)
			{
				global::UnityEngine.Object resource5 = UIResource.getResource(UIPreset.GetLocalizeTexture());
				this._iconImage.SetImage(resource5);
				ItemIconType iconType = (ItemIconType)LegacyUIUtil.GetItemIconByCommandEffectType(CommandEffectType.CasinoMedal);
				flag = LegacyUIUtil.SetItemIcon(iconType, this._iconImage);
			}
			if (!flag && this.itemData.gold > 0)
			{
				global::UnityEngine.Object resource6 = UIResource.getResource(UIPreset.GetCommonTexture());
				this._iconImage.SetImage(resource6);
				this._iconImage.SetUVPixel(968, 592, 56, 56);
				flag = true;
			}
			// This last fallback always sets flag, so the SetActive call below always shows the
			// icon.
			if (!flag)
			{
				global::UnityEngine.Object resource7 = UIResource.getResource(UIPreset.GetLocalizeTexture());
				this._iconImage.SetImage(resource7);
				this._iconImage.SetUVPixel(928, 0, 96, 96);
				flag = true;
			}
			this._iconImage.SetActive(flag);
		}
		public void SetElementalIcon(ElementalType elementalType)
		{
			// The elemental icon is hidden whenever the helper reports that it set no image.
			bool flag = LegacyUIUtil.SetElementalIcon(elementalType, this._elementalIconImage);
			this._elementalIconImage.SetActive(flag);
		}
		public void SetEnabled(bool b)
		{
			this._enabled = b;
			// Button image and label are shown or hidden together.
			if (this._enabled)
			{
				this._useButton.SetActive(true);
				this._useButtonText.gameObject.SetActive(true);
			}
			else
			{
				this._useButton.SetActive(false);
				this._useButtonText.gameObject.SetActive(false);
			}
		}
		public bool GetPushedButtonFlag(PointerEventData e)
		{
			bool result = false;
			// Tests the press point against the button's rectangle using the camera of the press
			// event; a hidden button never counts.
			if (this._enabled && RectTransformExtension.RectangleContainsScreenPoint(this._useButton.GetRectTransform(), e.position, e.pressEventCamera))
			{
				result = true;
			}
			return result;
		}
		public bool GetPushedFlag(PointerEventData e)
		{
			bool result = false;
			// Tests against the whole row, so a press on the button can make both this and
			// GetPushedButtonFlag return true.
			if (RectTransformExtension.RectangleContainsScreenPoint(this.rectTransform, e.position, e.pressEventCamera))
			{
				result = true;
			}
			return result;
		}
		public void SetButtonType(LegacyUIPresentBoxItem.ButtonType type)
		{
			LegacyUIPresentBoxItem.ButtonType buttonType = type;
			// Use is the only enum value, so the branch below is the one that runs.
			if (buttonType != LegacyUIPresentBoxItem.ButtonType.Use)
			{
			}
			else
			{
				this._useButton.SetUVPixel(584, 400, 56, 48);
				this._useButton.SetNinePatchBorder(24f, 0f, 24f, 0f);
				// An outline color for the white label on the button image.
				this._useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
				this._useButtonText.text = this._message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_PRESENT_BUTTON_GET);
			}
			// Stored even though only Use changes the look; GetButtonType returns it.
			this._buttonType = type;
		}
		public LegacyUIPresentBoxItem.ButtonType GetButtonType()
		{
			return this._buttonType;
		}
	}
}
