/*
 * Reveals a text gradually inside a nine-patch window. It keeps the full text and a fractional
 * count of revealed characters; updateNormal grows that count by frame time and shows the matching
 * prefix until the whole text is out. The parts are made in createObjects, and locateObjects
 * returns early until then, so layout setters called earlier only store values that the first
 * layout applies.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A nine-patch window with a text inside its frame. setText shows the text a few characters
	/// at a time; setTextAndShowAll shows it at once.
	/// </summary>
	public class UIMessageWindow : UIBase
	{
		public enum MESSAGE_TYPE
		{
			DEFAULT,
		}

		/// <summary>
		/// Characters shown per second while a text is being revealed.
		/// </summary>
		private const float CHARACTERS_PER_SECOND = 30.0f;

		private UICanvas.PARTS_TYPE textType;
		private MESSAGE_TYPE messageType;

		private UIWrapImage uiBackGround;
		private UIWrapText uiText;

		private int frameWidth = 15;
		private int frameHeight = 15;
		private int textOffsetY;
		private int textMarginX;
		private int textMarginY;

		private string text = string.Empty;
		/// <summary>
		/// This is a float so that partial progress carries over between frames. At 30 characters
		/// per second and 60 frames per second, each frame adds 0.5, so a new character appears
		/// every second frame.
		/// </summary>
		private float shownLength;

		public UIMessageWindow(UICanvas _uiCanvas, MESSAGE_TYPE messageType)
			: this(_uiCanvas, UICanvas.PARTS_TYPE.TEXT, messageType)
		{
		}

		public UIMessageWindow(UICanvas _uiCanvas, UICanvas.PARTS_TYPE textType, MESSAGE_TYPE messageType)
			: base(_uiCanvas)
		{
			this.textType = textType;
			this.messageType = messageType;
		}

		protected override void createObjects()
		{
			uiBackGround = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			addOptionalUIAndInstantiate(uiBackGround);

			uiText = new UIWrapText(uiCanvas, textType);
			addOptionalUIAndInstantiate(uiText);
			uiText.setColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			locateObjects();
		}

		protected override void updateNormal()
		{
			// The reveal stops once the count reaches the text length. setTextAndShowAll sets the
			// count to the length, so nothing more happens after it.
			if (shownLength < text.Length)
			{
				shownLength += Time.deltaTime * CHARACTERS_PER_SECOND;
				// A long frame can push the count past the end: for a 10-character text at 9.8, a
				// 0.1 s frame adds 3 to give 12.8, and Min caps the shown length at 10.
				uiText.setText(text.Substring(0, Mathf.Min(text.Length, (int)shownLength)));
			}
		}

		public void setText(string _text)
		{
			// A null text is treated as empty, so text.Length is always valid in updateNormal.
			text = (_text != null) ? _text : string.Empty;
			shownLength = 0;
			// The old text is cleared at once instead of staying visible until the next frame.
			uiText.setText(string.Empty);
		}

		public void setTextAndShowAll(string _text)
		{
			text = (_text != null) ? _text : string.Empty;
			shownLength = text.Length;
			uiText.setText(text);
		}

		public void setBackGround(Object texture)
		{
			uiBackGround.setImage(texture);
		}

		public void setBackGroundUV(int uvX, int uvY, int uvWidth, int uvHeight)
		{
			uiBackGround.setUVPixel(uvX, uvY, uvWidth, uvHeight);
		}

		public void setBorder(float l, float t, float r, float b)
		{
			uiBackGround.setNinePatchBorder(l, t, r, b);
		}

		public void setFontSize(int fontSize)
		{
			uiText.setFontSize(fontSize);
			locateObjects();
		}

		public void setTextColor(Color color)
		{
			uiText.setColor(color);
		}

		public void setAutoReturn(bool flag)
		{
			uiText.setAutoReturn(flag);
		}

		/// <summary>
		/// The space between the window's edge and its text, on each side.
		/// </summary>
		public void setFrameWidthHeight(int _frameWidth, int _frameHeight)
		{
			frameWidth = _frameWidth;
			frameHeight = _frameHeight;
			locateObjects();
		}

		public void setTextOffsetY(int offsetY)
		{
			textOffsetY = offsetY;
			locateObjects();
		}

		public void setTextMargin(int marginX, int marginY)
		{
			textMarginX = marginX;
			textMarginY = marginY;
			locateObjects();
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			locateObjects();
		}

		public override void setSize(int _width, int _height)
		{
			base.setSize(_width, _height);
			locateObjects();
		}

		/// <summary>
		/// The text area is the window less its frame and margins, and starts from its top-left.
		/// </summary>
		private void locateObjects()
		{
			if (uiBackGround == null)
			{
				return;
			}
			uiBackGround.setSize(width, height);
			uiBackGround.setPosition(x, y);

			// Both side insets are subtracted: width 400 with frame 15 and margin 5 leaves 400 -
			// 40 = 360.
			int areaWidth = width - (frameWidth + textMarginX) * 2;
			// textOffsetY is subtracted once as well, because the text is also moved by that
			// amount.
			int areaHeight = height - (frameHeight + textMarginY) * 2 - textOffsetY;
			uiText.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
			uiText.setAreaSize(areaWidth, areaHeight);
			uiText.setPosition(getLeftX() + frameWidth + textMarginX, getTopY() + frameHeight + textMarginY + textOffsetY);
		}
	}
}
