/*
 * One row of a scrollable message list, holding optional text at the left or right edge and an
 * optional image flush with the right edge. Setting text or an image marks the row as holding
 * data, resumes that child if the row is active and recomputes the height. Every resize or move
 * lays out the visible children again. deleteData clears both children and the data flag.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class UIScrollableMessageEachLineSimple : UIBase
	{
		private UIWrapText uiText;
		private UIWrapImage uiImage;
		private bool showTextFlag;
		private bool showImageFlag;
		private bool hasDataFlag;
		/// <summary>
		/// Both children start suspended and resume only through checkChildrenUIResume once content
		/// is set. The row ends construction 28 px tall.
		/// </summary>
		public UIScrollableMessageEachLineSimple(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			this.uiText = new UIWrapText(this.uiCanvas);
			this.uiText.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.CENTER);
			this.uiText.setIndependentResumeFlag(true);
			this.uiText.setSuspendImmediately();
			this.uiImage = new UIWrapImage(this.uiCanvas);
			this.uiImage.setIndependentResumeFlag(true);
			this.uiImage.setSuspendImmediately();
			this.showTextFlag = false;
			this.showImageFlag = false;
			this.calculateHeight();
			this.setSize(0, 28);
		}
		protected override void createObjects()
		{
			this.addOptionalUIAndInstantiate(this.uiText);
			this.addOptionalUIAndInstantiate(this.uiImage);
		}
		public void setTextAnchor(UIAnchor.POSX anchorX)
		{
			this.uiText.setAnchor(anchorX, this.uiText.getAnchorY());
		}
		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
			this.checkChildrenUIResume();
		}
		/// <summary>
		/// Does nothing while the row itself is suspended; afterInstantiateOrResume repeats the
		/// check when the row comes back.
		/// </summary>
		private void checkChildrenUIResume()
		{
			if (!this.getSuspendFlag())
			{
				if (this.showTextFlag)
				{
					this.uiText.resume();
				}
				if (this.showImageFlag)
				{
					this.uiImage.resume();
				}
			}
		}
		public override void setSize(int _width, int _height)
		{
			base.setSize(_width, _height);
			this.locateObjects();
		}
		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			this.locateObjects();
		}
		private void locateObjects()
		{
			if (this.showTextFlag)
			{
				if (this.uiText.getAnchorX() == UIAnchor.POSX.RIGHT)
				{
					this.uiText.setPosition(this.getRightX(), this.y);
				}
				else
				{
					this.uiText.setPosition(this.getLeftX(), this.y);
				}
			}
			if (this.showImageFlag)
			{
				// Offsetting the centre by half the image width keeps the image's right edge on
				// the row's right edge.
				this.uiImage.setPosition(this.getRightX() - this.uiImage.getWidth() / 2, this.y);
			}
		}
		/// <summary>
		/// No flag is set afterwards, so calculateHeight keeps the current height.
		/// </summary>
		public void deleteData()
		{
			this.uiText.setText(null);
			this.showTextFlag = false;
			this.uiImage.setImage(null);
			this.showImageFlag = false;
			this.hasDataFlag = false;
			this.calculateHeight();
		}
		public bool getHasDataFlag()
		{
			return this.hasDataFlag;
		}
		public void setText(string _str)
		{
			this.uiText.setText(_str);
			this.showTextFlag = true;
			this.hasDataFlag = true;
			this.checkChildrenUIResume();
			this.calculateHeight();
		}
		public void setTextAndColor(string _str, Color color)
		{
			this.setText(_str);
			this.uiText.setColor(color);
		}
		public void setImage(UnityEngine.Object _texture2d)
		{
			this.uiImage.setImage(_texture2d);
			this.hasDataFlag = true;
			this.showImageFlag = true;
			this.checkChildrenUIResume();
			this.calculateHeight();
		}
		/// <summary>
		/// The UV is applied only when the data uses it, while the size is always taken from
		/// imgData.
		/// </summary>
		public void setImage(UIImageData imgData)
		{
			this.setImage(imgData.getTexture2d());
			if (imgData.isUsingUV())
			{
				this.setImageUVPixel(imgData.getUvX(), imgData.getUvY(), imgData.getUvWidth(), imgData.getUvHeight());
			}
			this.setImageSize(imgData.getWidth(), imgData.getHeight());
		}
		public void setImageSize(int _width, int _height)
		{
			this.uiImage.setSize(_width, _height);
			this.calculateHeight();
		}
		public void setImageUVPixel(int uvX, int uvY, int uvWidth, int uvHeight)
		{
			this.uiImage.setUVPixel(uvX, uvY, uvWidth, uvHeight);
		}
		public UIWrapText getText()
		{
			return this.uiText;
		}
		public void setScrollableMessageWindow(UIScrollableMessageWindowSimple _windowPointer)
		{
		}
		/// <summary>
		/// Changes the width only; the height stays as computed.
		/// </summary>
		public void messageWindowWidthChanged(int _width)
		{
			this.setSize(_width, this.height);
		}
		/// <summary>
		/// Text shorter than 28 px gets a height of 28, taller text gets 4 px of padding (20 gives
		/// 28, 40 gives 44), and a taller image wins. setSize then lays out the children again.
		/// </summary>
		private void calculateHeight()
		{
			int num = this.height;
			if (this.showTextFlag)
			{
				num = this.uiText.getTextHeight();
				if (num < 28)
				{
					num = 28;
				}
				else
				{
					num += 4;
				}
			}
			if (this.showImageFlag && this.uiImage.getHeight() > num)
			{
				num = this.uiImage.getHeight();
			}
			this.setSize(this.width, num);
		}
	}
}
