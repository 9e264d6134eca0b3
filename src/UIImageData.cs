/*
 * Holds a texture object plus an optional pixel sub-rectangle and draw size, with -1 meaning unset
 * for each; UIWrapImage.setImageFromImageData reads it to choose the image, its UV and its size.
 */
using UnityEngine;

namespace Briletro {
	public class UIImageData {
		private Object textureObject;
		private int uvX;
		private int uvY;
		private int uvWidth;
		private int uvHeight;

		private int drawWidth;
		private int drawHeight;

		/// <summary>
		/// The hidden parameterless constructor makes every instance go through a public
		/// constructor, which resets the UV and draw size to -1 before the texture is stored.
		/// </summary>
		private UIImageData() { }
		public UIImageData(UIResource.NUM _uiResourceNum) {
			resetUV();
			resetDrawSize();
			textureObject = UIResource.getResource(_uiResourceNum);
		}
		public UIImageData(Object _tex) {
			resetUV();
			resetDrawSize();
			textureObject = _tex;
		}

		public void setUVPixel(int _uvX, int _uvY, int _uvWidth, int _uvHeight) {
			uvX = _uvX;
			uvY = _uvY;
			uvWidth = _uvWidth;
			uvHeight = _uvHeight;
		}

		public Object getTexture2d() {
			return textureObject;
		}
		public int getUvX() {
			return uvX;
		}
		public int getUvY() {
			return uvY;
		}
		public int getUvWidth() {
			return uvWidth;
		}
		public int getUvHeight() {
			return uvHeight;
		}
		/// <summary>
		/// Only uvX and uvY are checked, so UV counts as used once either of them holds a value
		/// other than -1.
		/// </summary>
		public bool isUsingUV() {
			if (uvX != -1 || uvY != -1) return true;
			else return false;
		}

		public void resetDrawSize() {
			drawWidth =-1;
			drawHeight =-1;
		}
		public void resetUV() {
			uvX =-1;
			uvY =-1;
			uvWidth =-1;
			uvHeight =-1;
		}

		/// <summary>
		/// Falls back in order: draw size, then UV size, then the Texture2D's own width, then 0
		/// when the object is not a Texture2D. For example, a UV width of 64 on a 256-wide texture
		/// returns 64.
		/// </summary>
		public int getWidth() {
			if (drawWidth != -1) {
				return drawWidth;
			} else if (uvWidth != -1) {
				return uvWidth;
			} else if (textureObject as Texture2D != null) {
				return (textureObject as Texture2D).width;
			} else {
				return 0;
			}
		}
		public int getHeight() {
			if (drawHeight != -1) {
				return drawHeight;
			} else if (uvHeight != -1) {
				return uvHeight;
			} else if (textureObject as Texture2D != null) {
				return (textureObject as Texture2D).height;
			} else {
				return 0;
			}
		}
	}
}
