/*
 * Forwards each text-part call to a LegacyUIText setter. The horizontal wrap mode becomes an
 * on/off word-break switch. The size is estimated from the character count and the font size, not
 * measured from layout.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A text part over a LegacyUIText, which draws ruby, tags and replaced names.
	/// </summary>
	public class CanvasPartsRubyText : ICanvasPartsText
	{
		private LegacyUIText _text;

		public CanvasPartsRubyText(UICanvas canvas, GameObject gameObject, LegacyUIText text) : base(canvas, gameObject)
		{
			_text = text;
		}

		public override void setText(string text) { _text.SetText(text); }
		public override void setFontSize(int size) { _text.SetFontSize(size); }
		public override void setOutLine(bool flag) { _text.SetOutlineEnabled(flag); }
		public override void setOutLineColor(ref Color color) { _text.SetOutlineColor(color); }
		public override void setShadow(bool flag) { _text.SetShadowEnabled(flag); }
		public override void setShadowColor(ref Color color) { _text.SetShadowColor(color); }
		public override void setShadowOffset(ref Vector2 offset) { _text.SetShadowOffset(offset); }
		public override void setAlignment(TextAnchor alignment) { _text.SetAlignment(alignment); }
		public override void setMargin(int marginX, int marginY) { _text.SetMargin(marginX, marginY); }
		/// <summary>
		/// Only Wrap turns word break on; Overflow turns it off.
		/// </summary>
		public override void setHorizonalWrapMode(HorizontalWrapMode mode) { _text.SetWordBreakEnabled(mode == HorizontalWrapMode.Wrap); }
		/// <summary>
		/// Measured as one line of full-size characters, one font size each.
		/// </summary>
		public override float getTextWidth() { return _text.GetTextLength() * _text.GetFontSize(); }
		/// <summary>
		/// A single line's height whatever the length of the text: font size 24 gives 24.
		/// </summary>
		public override float getTextHeight() { return _text.GetFontSize(); }
		public override void setColor(Color color) { _text.color = color; }

		public override void setAlphaColor(float alpha)
		{
			Color color = _text.color;
			color.a = alpha;
			_text.color = color;
		}

		public override void setNpcPcNameCallback(LegacyUIText.NpcPcNameCallback callback)
		{
			// The text keeps this callback; a later call, even with null, replaces it.
			_text.npcPcNameCallback = callback;
		}
	}
}
