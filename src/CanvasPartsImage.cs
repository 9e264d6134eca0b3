/*
 * Wraps a RawImage for the canvas part calls. setImage resizes the rect to each new texture until
 * setSize has been called once; after that the explicit size is kept. The nine-patch and number
 * setters cast the image, so they only work on a part created over that subclass.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// An image part over a RawImage, a NinePatchRawImage or a NumberRawImage. Until a size is set
	/// it takes the size of its texture.
	/// </summary>
	public class CanvasPartsImage : CanvasPartsBase
	{
		private RawImage _image;
		private bool _sizeSetFlag;

		public CanvasPartsImage(UICanvas canvas, GameObject gameObject, RawImage image) : base(canvas, gameObject)
		{
			_image = image;
		}

		public void setImage(Object texture)
		{
			// Anything that is not a Texture becomes null, which clears the image and leaves the
			// size unchanged.
			Texture t = texture as Texture;
			_image.texture = t;
			if (!_sizeSetFlag && t != null)
			{
				rectTransform.sizeDelta = new Vector2(t.width, t.height);
			}
		}

		public override void setSize(float width, float height)
		{
			// From now on setImage no longer resizes to the texture.
			_sizeSetFlag = true;
			base.setSize(width, height);
		}

		public int getTextureDataWidth()
		{
			// Returns 0 while no texture is set; the same holds for the height.
			return (_image.texture != null) ? _image.texture.width : 0;
		}

		public int getTextureDataHeight()
		{
			return (_image.texture != null) ? _image.texture.height : 0;
		}

		/// <summary>
		/// Takes a pixel rectangle from the texture's top-left and sets the UVs, which count from
		/// the bottom-left.
		/// </summary>
		public void setUVPixel(int x, int y, int width, int height)
		{
			Texture tex = _image.texture;
			// Without a texture there is no size to divide by, so the UVs stay as they were.
			if (tex == null) return;
			float w = tex.width;
			float h = tex.height;
			// For a 256x128 texture, x 16, y 8, w 32, h 16 gives uvRect (0.0625, (128 - 24) / 128
			// = 0.8125, 0.125, 0.125).
			_image.uvRect = new Rect(x / w, (h - (y + height)) / h, width / w, height / h);
		}

		public override void setColor(Color color)
		{
			_image.color = color;
		}

		public override void setAlphaColor(float alpha)
		{
			// Color is a struct, so it is read, changed and written back to change only the alpha.
			Color color = _image.color;
			color.a = alpha;
			_image.color = color;
		}

		public void setEnabled(bool enabled)
		{
			_image.enabled = enabled;
		}

		public void setNinePatchBorder(float l, float t, float r, float b)
		{
			(_image as NinePatchRawImage).SetBorder(l, t, r, b);
		}

		public void setNinePatchFillCenter(bool b)
		{
			(_image as NinePatchRawImage).SetFillCenter(b);
		}

		public void setNumberBaseUV(Vector2 uv) { (_image as NumberRawImage).SetBaseUV(uv); }
		public void setNumberBaseSize(Vector2 size) { (_image as NumberRawImage).SetBaseSize(size); }
		public void setNumberValue(int value) { (_image as NumberRawImage).SetValue(value); }
		public void setNumberDigit(int digit) { (_image as NumberRawImage).SetDigit(digit); }
		public void setNumberZeroPadding(bool b) { (_image as NumberRawImage).SetZeroPadding(b); }
		public void setNumberAnchor(NumberRawImageAnchor anchor) { (_image as NumberRawImage).SetAnchor(anchor); }
	}
}
