using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The nine-patch back of a menu window; settings made before it is instantiated are kept by
	/// its image.
	/// </summary>
	public class UIMenuBack : UIBase
	{
		private UIWrapImage uiImage;

		public UIMenuBack(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			uiImage = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
		}

		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiImage);
		}

		public void setImage(Object texture)
		{
			uiImage.setImage(texture);
		}

		public void setUVPixel(int uvX, int uvY, int uvWidth, int uvHeight)
		{
			uiImage.setUVPixel(uvX, uvY, uvWidth, uvHeight);
		}

		public void setNinePatchBorder(float l, float t, float r, float b)
		{
			uiImage.setNinePatchBorder(l, t, r, b);
		}

		public override void setSize(int _width, int _height)
		{
			base.setSize(_width, _height);
			uiImage.setSize(_width, _height);
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			uiImage.setPosition(_x, _y);
		}
	}
}
