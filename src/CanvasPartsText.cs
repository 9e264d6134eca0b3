/*
 * Maps the text-part calls onto a CustomText. Font and effects go through its setters, alignment
 * and wrap through its Text properties, and the reported size comes from its preferred width and
 * height.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A plain text part over a CustomText.
	/// </summary>
	public class CanvasPartsText : ICanvasPartsText
	{
		private CustomText _text;

		public CanvasPartsText(UICanvas canvas, GameObject gameObject, CustomText text) : base(canvas, gameObject)
		{
			_text = text;
		}

		public override void setText(string text) { _text.text = text; }
		public override void setFontSize(int size) { _text.SetFontSize(size); }
		public override void setOutLine(bool flag) { _text.SetOutlineEnabled(flag); }
		public override void setOutLineColor(ref Color color) { _text.SetOutlineColor(color); }
		public override void setShadow(bool flag) { _text.SetShadowEnabled(flag); }
		public override void setShadowColor(ref Color color) { _text.SetShadowColor(color); }
		public override void setShadowOffset(ref Vector2 offset) { _text.SetShadowOffset(offset); }
		public override void setAlignment(TextAnchor alignment) { _text.alignment = alignment; }
		/// <summary>
		/// The mode is passed through unchanged: Wrap breaks lines to the width, and Overflow lets
		/// them run past it.
		/// </summary>
		public override void setHorizonalWrapMode(HorizontalWrapMode mode) { _text.horizontalOverflow = mode; }
		/// <summary>
		/// Uses layout-measured sizes, so the result follows font size, wrap and the current width.
		/// </summary>
		public override float getTextWidth() { return _text.preferredWidth; }
		public override float getTextHeight() { return _text.preferredHeight; }
		public override void setColor(Color color) { _text.color = color; }

		public override void setAlphaColor(float alpha)
		{
			Color color = _text.color;
			color.a = alpha;
			_text.color = color;
		}

		/// <summary>
		/// A plain text has no inner margin, so the margin narrows its area instead.
		/// </summary>
		public override void setMargin(int marginX, int marginY)
		{
			Vector2 size = getSize();
			// A 200x50 part with margins 10 and 5 becomes 180x40. Each call shrinks the current
			// size again, so margins set twice add up.
			setSize(size.x - marginX * 2, size.y - marginY * 2);
		}
	}
}
