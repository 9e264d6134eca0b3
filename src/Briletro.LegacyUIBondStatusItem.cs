/*
 * A 480 by 60 table row showing a name, a value text and a gauge bar drawn over a dark base image.
 * CreateObjects builds the children in a fixed order: base image, then name text, then value text,
 * with the bar parented under the base image. Duplicate rebinds those children by index on a
 * cloned GameObject, so both methods depend on that order. SetData switches between value mode and
 * message mode. Value mode shows a comma-formatted number and fills the bar. Message mode shows
 * left-aligned text and hides the base image and bar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIBondStatusItem : LegacyUITableViewItemBase
	{
		public const int Width = 480;
		public const int Height = 60;
		private const float BarWidth = 296f;
		private const float BarHeight = 40f;
		private LegacyUIRawImage _baseImage;
		private UIGaugeBar _bar;
		private CustomText _nameText;
		private CustomText _valueText;

		public LegacyUIBondStatusItem()
		{
		}

		public LegacyUIBondStatusItem(RectTransform parent) : base(parent)
		{
			this.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// The same resource is used for both the base image and the bar, cut from the same UV
			// rectangle.
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._baseImage.SetParent(this.rectTransform);
			this._baseImage.SetAnchor(RectTransformAnchor.Right);
			this._baseImage.SetImage(resource);
			this._baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			this._baseImage.SetSize(296f, 40f);
			this._baseImage.SetPosition(-158f, 0f);
			// The UV rectangle is 40 by 40 pixels. The 19 pixel borders on each side leave 40 - 19
			// - 19 = 2 pixels in the middle to stretch.
			this._baseImage.SetUVPixel(40, 196, 40, 40);
			this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
			// The bar is parented under the base image. Duplicate therefore finds the bar as child
			// 0 of the base image, not of the row.
			this._bar = new UIGaugeBar(this._baseImage.GetRectTransform(), resource, LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._bar.SetColor(new Color32(100, 100, 100, 255));
			this._bar.SetUVPixel(40, 196, 40, 40);
			this._bar.SetNinePatchBorder(19f, 19f, 19f, 19f);
			this._bar.SetBarSize(296f, 40f);
			this._nameText = uiCreator.CreateClipRectText();
			this._nameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this._nameText.alignment = TextAnchor.MiddleLeft;
			this._nameText.transform.SetParent(this.rectTransform, false);
			this._nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._nameText.SetFontSize(22);
			Vector2 vector = new Vector2(132f, 44f);
			this._nameText.rectTransform.sizeDelta = vector;
			this._nameText.rectTransform.anchoredPosition = new Vector2(vector.x * 0.5f, 0f);
			this._valueText = uiCreator.CreateClipRectText();
			this._valueText.rectTransform.SetAnchor(RectTransformAnchor.Right);
			this._valueText.alignment = TextAnchor.MiddleRight;
			this._valueText.transform.SetParent(this.rectTransform, false);
			this._valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			Vector2 vector2 = new Vector2(264f, 22f);
			this._valueText.rectTransform.sizeDelta = vector2;
			// With a width of 264, this puts the value text at x = -(22 + 132) = -154 from the
			// right anchor.
			this._valueText.rectTransform.anchoredPosition = new Vector2(-(22f + vector2.x * 0.5f), 0f);
			this.SetSize(480f, 60f);
		}

		public void Duplicate(RectTransform parent, GameObject res)
		{
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);
			int num = 0;
			Transform transform = res.transform;
			// Child 0 is the base image, child 1 the name text and child 2 the value text, in the
			// order CreateObjects parents them.
			this._baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			this._bar = new UIGaugeBar(this._baseImage.GetRectTransform().GetChild(0));
			// Reapplies the UV, border and bar size that CreateObjects sets on its bar, this time
			// to the wrapper around the cloned bar.
			this._bar.SetUVPixel(40, 196, 40, 40);
			this._bar.SetNinePatchBorder(19f, 19f, 19f, 19f);
			this._bar.SetBarSize(296f, 40f);
			this._nameText = transform.GetChild(num++).GetComponent<CustomText>();
			this._valueText = transform.GetChild(num++).GetComponent<CustomText>();
		}

		public void SetData(UIBondStatusItemData data)
		{
			this._nameText.text = data.name;
			if (data.valueMode)
			{
				this._valueText.alignment = TextAnchor.MiddleRight;
				// The text shows displayValue, while the bar is filled from value.
				this._valueText.text = TextUtil.GetNumberTextWithComma(data.displayValue);
				this._bar.SetMaxValue(data.maxValue);
				// Clamps the fill to the maximum. Example: value 1500 with maxValue 1000 sets the
				// bar to 1000.
				this._bar.SetValue((data.value < data.maxValue) ? (int)data.value : data.maxValue);
			}
			else
			{
				this._valueText.alignment = TextAnchor.MiddleLeft;
				this._valueText.text = data.message;
			}
			// The base image and bar are shown only in value mode, so message-mode rows show text
			// alone.
			this._baseImage.SetActive(data.valueMode);
			this._bar.SetActive(data.valueMode);
		}
	}
}
