using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A text part; a plain text and a ruby text each fill these in for their own text component.
	/// </summary>
	public abstract class ICanvasPartsText : CanvasPartsBase
	{
		protected UIAnchor.POSX anchorPosX = UIAnchor.POSX.CENTER;
		protected UIAnchor.POSY anchorPosY = UIAnchor.POSY.CENTER;

		public ICanvasPartsText(UICanvas canvas, GameObject gameObject) : base(canvas, gameObject)
		{
		}

		/// <summary>
		/// The anchor picks which edge of the text the position names, by moving the pivot.
		/// </summary>
		public void setAnchor(UIAnchor.POSX posX, UIAnchor.POSY posY)
		{
			anchorPosX = posX;
			anchorPosY = posY;
			rectTransform.pivot = new Vector2((int)posX * 0.5f, 1.0f - (int)posY * 0.5f);
		}

		public abstract void setText(string text);
		public abstract void setFontSize(int size);
		public abstract void setOutLine(bool flag);
		public abstract void setOutLineColor(ref Color color);
		public abstract void setShadow(bool flag);
		public abstract void setShadowColor(ref Color color);
		public abstract void setShadowOffset(ref Vector2 offset);
		public abstract void setAlignment(TextAnchor alignment);
		public abstract void setMargin(int marginX, int marginY);
		public abstract void setHorizonalWrapMode(HorizontalWrapMode mode);
		public abstract float getTextWidth();
		public abstract float getTextHeight();

		public void setAreaSize(int width, int height)
		{
			setSize(width, height);
		}

		public virtual void setNpcPcNameCallback(LegacyUIText.NpcPcNameCallback callback)
		{
		}
	}
}
