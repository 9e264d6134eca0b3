/*
 * Wraps one side-menu entry: a transparent 164×86 button with a nine-patch icon and a text label
 * as children of the button's transform, so both move with it. The owning panel positions it and
 * sets its atlas icon and text. The panel also drives two enable paths: a direct one that leaves
 * colors alone and a reserved one that also dims the icon and label. Selection tints both orange.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class ImproveUISideMenuButton
	{
		public const int PanelWidth = 160;

		readonly Color32 SelectedColor = new Color32(255, 165, 0, 255);

		LegacyUIRawImage _iconImage;
		CustomText _text;
		LegacyUIRawImageButton _button;

		/// <summary>
		/// Remembered so SetColor can keep the selected tint when dimming.
		/// </summary>
		bool _selected;






		public ImproveUISideMenuButton(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_button = new LegacyUIRawImageButton(uiCreator);
			_button.SetParent(parent);
			_button.SetAnchor(RectTransformAnchor.Left);
			// The button's own image is fully transparent, so only the icon and label show, while
			// the collider still covers the whole 164×86 area.
			_button.SetAlphaColor(0.0f);
			_button.SetSize(164, 86);
			_button.SetColliderSize(164, 86);

			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_iconImage.SetParent(_button.GetTransform());
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetPosition(-48, 0);
			_iconImage.SetSize(42, 42);

			_text = uiCreator.CreateClipRectText();
			_text.transform.SetParent(_button.GetTransform(), false);
			_text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_text.alignment = TextAnchor.MiddleLeft;
			_text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_text.SetFontSize(19);
			_text.rectTransform.anchoredPosition = new Vector2(-16f, -2f);

			LocateObject();
		}




		/// <summary>
		/// Each part is nulled after it is destroyed, so a second call does nothing. The label's
		/// GameObject is removed with DestroyImmediate.
		/// </summary>
		public void Destroy()
		{
			if (_iconImage != null)
			{
				_iconImage.Destroy();
				_iconImage = null;
			}

			if (_text != null)
			{
				GameObject.DestroyImmediate(_text.gameObject);
				_text = null;
			}

			if (_button != null)
			{
				_button.Destroy();
				_button = null;
			}
		}




		public void Update()
		{
		}


		public void SetAnchor(RectTransformAnchor anchor)
		{
			_button.SetAnchor(anchor);
		}

		public void SetActive(bool b)
		{
			_button.SetActive(b);
		}

		/// <summary>
		/// Switches input directly and leaves colors untouched, unlike SetEanbleControl, which goes
		/// through the reserve setter and also recolors.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool b)
		{
			_button.SetEnableControl(b);
		}
		public bool GetEnableControl()
		{
			return _button.GetEnableControl();
		}
		public void SetEanbleControl(bool b)
		{
			_button.SetEnableControlReserve(b);
			SetColor(b);
		}
		public void SetPosition(float x, float y)
		{
			_button.SetPosition(x, y);
		}

		public bool GetPushedFlag()
		{
			return _button.GetPushedFlag();
		}

		public void SetIconTexture(UnityEngine.Object texture)
		{
			_iconImage.SetImage(texture);
		}
		public void SetIconUVPixel(int x, int y)
		{
			// Always samples a 44×44 pixel region starting at (x, y) of the icon texture.
			_iconImage.SetUVPixel(x, y, 44, 44);
		}
		public void SetText(string text)
		{
			_text.text = text;

		}
		public void SetSelected(bool b)
		{
			_selected = b;

			if (b)
			{
				_iconImage.SetColor(SelectedColor);
				_text.color = SelectedColor;
			}
			else
			{
				_iconImage.SetColor(Color.white);
				_text.color = Color.white;
			}
		}

		public RectTransform GetTransform()
		{
			return _button.GetTransform();
		}







		private void LocateObject()
		{
		}


		/// <summary>
		/// Starts from the normal or the selected color, then multiplies it componentwise by
		/// UIGlobal.DISABLED_COLOR when disabled, so a selected, disabled button shows a dimmed
		/// orange rather than a dimmed white.
		/// </summary>
		private void SetColor(bool enable)
		{
			Color targetColor = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			if (_selected)
			{
				targetColor = SelectedColor;
			}

			if (enable == false)
			{
				// 降りた感じを出す。
				targetColor = targetColor * UIGlobal.DISABLED_COLOR;
			}

			_text.color = targetColor;
			_iconImage.SetColor(targetColor);
		}
	}
}
