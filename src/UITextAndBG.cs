/*
 * A UIBase that holds a nine-patch back and a text. Both are built in the constructor but only
 * added and instantiated in createObjects, back first. The setters forward to the parts, and
 * setPosition puts both on the same point.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A text over its own nine-patch back, both centred on the position.
	/// </summary>
	public class UITextAndBG : UIBase
	{
		private UIWrapImage uiBG;
		private UIWrapText uiText;

		public UITextAndBG(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			uiBG = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			uiText = new UIWrapText(uiCanvas);
		}

		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiBG);
			addOptionalUIAndInstantiate(uiText);
		}

		public void SetText(string text) { uiText.setText(text); }
		public void SetTextColor(Color color) { uiText.setColor(color); }
		public void SetBGImage(Object texture) { uiBG.setImage(texture); }
		public void SetBGImageUV(int uvX, int uvY, int uvWidth, int uvHeight) { uiBG.setUVPixel(uvX, uvY, uvWidth, uvHeight); }
		public void SetBGImageNinePatch(float l, float t, float r, float b) { uiBG.setNinePatchBorder(l, t, r, b); }

		/// <summary>
		/// Sizes both the UIBase and the back, so GetBGSize reads the back's size from width and
		/// height; the text's size is never set here.
		/// </summary>
		public void SetBGSize(int bgWidth, int bgHeight)
		{
			setSize(bgWidth, bgHeight);
			uiBG.setSize(bgWidth, bgHeight);
		}

		public Vector2 GetBGSize()
		{
			return new Vector2(width, height);
		}

		public override void setPosition(int _x, int _y)
		{
			// The base call comes first so that this UIBase's own x and y change too, before the
			// parts are moved.
			base.setPosition(_x, _y);
			uiBG.setPosition(_x, _y);
			uiText.setPosition(_x, _y);
		}
	}
}
