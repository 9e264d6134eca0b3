/*
 * Builds one row of a partner state table: a nine-patch title plate with centered title text, a
 * left-aligned value and a right-aligned change value, all parented to the item's rect transform.
 * CreateObjects must run before any setter, since every setter and LocateObjects use the image and
 * texts it creates. LocateObjects places the children by the position type. SetPositionType only
 * stores the type, so it should come before SetPosition, CreateObjects or SetItemData, which redo
 * the layout.
 */
using UnityEngine;
using System;
using Briletro;

namespace Briletro
{
	public class LegacyUIPartnerStateItem : LegacyUITableViewItemBase
	{
		public enum PositionType
		{
			Right,
			Left
		}

		public const int Width = 270;
		public const int Height = 54;
		private FieldMessageResource _message;
		public UIPartnerStateItemListData _itemData;
		private LegacyUIRawImage _titleImage;
		private CustomText _titleText;
		private CustomText _valueText;
		private CustomText _changeValueText;
		/// <summary>
		/// Right is the default; LocateObjects moves every child 280 units right for it.
		/// </summary>
		private PositionType _position = PositionType.Right;

		public LegacyUIPartnerStateItem (RectTransform parent, FieldMessageResource message) : base(parent)
		{
			this._message = message;
			rectTransform.SetAnchor(RectTransformAnchor.Center);
		}

		public void CreateObjects (LegacyUICreator uiCreator)
		{
			var resource = UIResource.getResource(UIPreset.GetCommonTexture());
			_titleImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_titleImage.SetParent(this.rectTransform);
			_titleImage.SetAnchor(RectTransformAnchor.Top);
			_titleImage.SetImage(resource);
			_titleImage.SetUVPixel(848, 328, 40, 32);
			_titleImage.SetNinePatchBorder(16f, 0f, 16f, 0f);

			_titleImage.SetSize(164, 32);
			_titleText = uiCreator.CreateClipRectText();
			_titleText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_titleText.alignment = TextAnchor.MiddleCenter;
			_titleText.transform.SetParent(this.rectTransform, false);
			_titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_titleText.SetFontSize(22);
			_titleText.rectTransform.sizeDelta = new Vector2(0, 22);

			_valueText = uiCreator.CreateClipRectText();
			_valueText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_valueText.alignment = TextAnchor.MiddleLeft;
			_valueText.transform.SetParent(this.rectTransform, false);
			_valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_valueText.SetFontSize(22);
			_valueText.rectTransform.sizeDelta = new Vector2(0, 22);

			_changeValueText = uiCreator.CreateClipRectText();
			_changeValueText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_changeValueText.alignment = TextAnchor.MiddleRight;
			_changeValueText.transform.SetParent(this.rectTransform, false);
			_changeValueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_changeValueText.SetFontSize(22);
			_changeValueText.rectTransform.sizeDelta = new Vector2(0, 22);

			// Matches the Width and Height constants, 270 by 54.
			SetSize(270f, 54f);

			LocateObjects();
		}

		private void LocateObjects ()
		{
			// Worked example for Left: title at (100, -121), value at (190, -32 - 11 - 105 =
			// -148), change at (204, -148). For Right, each x is 280 more: 380, 470 and 484.
			var xPosition = 100;
			var yPosition = -105;

			if (_position == PositionType.Right) {
				xPosition += 280;
			}
			_titleImage.SetPosition(xPosition, (-16 + yPosition));
			_titleText.rectTransform.anchoredPosition = new Vector2(xPosition, -16 + yPosition);
			_valueText.rectTransform.anchoredPosition = new Vector2(90 + xPosition, -32 - _valueText.rectTransform.sizeDelta.y / 2 + yPosition);
			_changeValueText.rectTransform.anchoredPosition = new Vector2(104 + xPosition, -32 - _changeValueText.rectTransform.sizeDelta.y / 2 + yPosition);
		}

		public RectTransform GetTransform ()
		{
			return this.rectTransform;
		}

		public override void SetPosition (float x, float y)
		{
			// The y is negated, so a caller passes a downward distance as positive: SetPosition(0,
			// 60) sets anchored y to -60. Child offsets do not use x or y, so the relayout only
			// reapplies them.
			this.rectTransform.anchoredPosition = new Vector2 (x, -y);
			LocateObjects ();
		}

		public override void SetSize (float _width, float _height)
		{
			base.SetSize (_width, _height);
		}

		public void SetPositionType (PositionType type)
		{
			this._position = type;
		}
			
		public void SetValue (int value)
		{
			_valueText.text = value.ToString();
		}

		public void SetChangeValue (int value)
		{
			// Positive values go through message 1137 with the number substituted, in blue;
			// negative ones show the plain number with its minus sign, in red; zero hides the
			// text.
			if (value > 0) {
				_changeValueText.text = TextUtil.Replace (_message.fieldMessage.GetMessage (1137), value.ToString());
				_changeValueText.color = new Color32(164, 197, 241, 255);
				_changeValueText.gameObject.SetActive (true);
			} else if (0 > value) {
				_changeValueText.text = value.ToString ();
				_changeValueText.color = new Color32(241, 164, 164, 255);
				_changeValueText.gameObject.SetActive (true);
			} else {
				_changeValueText.gameObject.SetActive (false);
			}
		}

		public void SetItemData (UIPartnerStateItemListData data)
		{
			_titleText.text = data._title;

			// Height stays 0, so this call shrinks the row to 270 by 32 instead of the 54 set in
			// CreateObjects.
			var height = 0;
			_valueText.text = data._value.ToString();

			SetSize(270f, 32f + height);

			LocateObjects();

			_itemData = data;
		}
	}
}
