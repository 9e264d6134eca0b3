/*
 * Draws one 512 by 52 row of the bond buff list: a background, the buff name on the left and its
 * bond point threshold on the right. CreateObjects builds the three children in order. Duplicate
 * reattaches them by child index on a cloned GameObject, so both methods depend on that order.
 * SetData shades the background by the row's data position and greys both texts when the threshold
 * has not been reached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIBondStatusBuffItem : LegacyUITableViewItemBase
	{
		public const int Width = 512;
		public const int Height = 52;
		private LegacyUIRawImage _baseImage;
		private CustomText _nameText;
		private CustomText _valueText;

		public LegacyUIBondStatusBuffItem()
		{
		}

		public LegacyUIBondStatusBuffItem(RectTransform parent) : base(parent)
		{
			this.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this._baseImage.SetParent(this.rectTransform);
			this._baseImage.SetSize(512f, 52f);
			this._nameText = uiCreator.CreateClipRectText();
			this._nameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this._nameText.alignment = TextAnchor.MiddleLeft;
			this._nameText.transform.SetParent(this.rectTransform, false);
			this._nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._nameText.SetFontSize(22);
			Vector2 vector = new Vector2(220f, 22f);
			this._nameText.rectTransform.sizeDelta = vector;
			this._nameText.rectTransform.anchoredPosition = new Vector2(vector.x * 0.5f, 0f);
			this._valueText = uiCreator.CreateClipRectText();
			this._valueText.rectTransform.SetAnchor(RectTransformAnchor.Right);
			this._valueText.alignment = TextAnchor.MiddleRight;
			this._valueText.transform.SetParent(this.rectTransform, false);
			this._valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			Vector2 vector2 = new Vector2(220f, 22f);
			this._valueText.rectTransform.sizeDelta = vector2;
			// With a width of 220, this puts the value text at x = -(22 + 110) = -132 from the
			// right anchor.
			this._valueText.rectTransform.anchoredPosition = new Vector2(-(22f + vector2.x * 0.5f), 0f);
			this.SetSize(512f, 52f);
		}

		public void Duplicate(RectTransform parent, GameObject res)
		{
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);
			int num = 0;
			Transform transform = res.transform;
			// Child 0 is the background, child 1 the name text and child 2 the value text, in the
			// order CreateObjects parents them.
			this._baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			this._nameText = transform.GetChild(num++).GetComponent<CustomText>();
			this._valueText = transform.GetChild(num++).GetComponent<CustomText>();
		}

		public void SetData(UIBondStatusBuffItemData data, FieldMessageResource message)
		{
			// The shade comes from the data index, not the view, so the stripes stay with their
			// rows while views are reused. Even rows use 75 and odd rows use 60.
			if (data.allIndex % 2 == 0)
			{
				this._baseImage.SetColor(new Color32(75, 75, 75, 255));
			}
			else
			{
				this._baseImage.SetColor(new Color32(60, 60, 60, 255));
			}
			this._nameText.text = data.name;
			// Fills the message template with the comma-formatted threshold. Example: bondPoint
			// 12000 is shown as 12,000.
			this._valueText.text = TextUtil.Replace(message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_BUFF_POINT), TextUtil.GetNumberTextWithComma(data.bondPoint));
			// valid is true when the bond total has reached this row's threshold; otherwise both
			// texts use the greyed-out colour.
			if (data.valid)
			{
				this._nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				this._valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			}
			else
			{
				this._nameText.color = UIGlobal.GRAYOUT_COLOR;
				this._valueText.color = UIGlobal.GRAYOUT_COLOR;
			}
		}
	}
}
