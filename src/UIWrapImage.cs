/*
 * Wraps a canvas image part that may not exist yet. The setters for image, UV, size, position,
 * colour, rotation, flip and nine-patch store their value in a field and also forward it once the
 * part exists. createObjects replays those stored values onto the new part. An image can come
 * directly, from a UIImageData, or from an IResource that updateNormal polls until it is ready.
 * With hide-before-loading set, the part stays disabled until an image is assigned.
 */
using UnityEngine;

namespace Briletro {
	public sealed class UIWrapImage : UIBase {
		private CanvasPartsImage objImage;
		private Object tex2d;

		private Color color = new Color(1, 1, 1);
		private bool useUvFlag;
		private int uvX;
		private int uvY;
		private int uvWidth;
		private int uvHeight;

		private bool colorChangedFlag;

		private bool ninePatchFlag;
		private float ninePatchLeft;
		private float ninePatchTop;
		private float ninePatchRight;
		private float ninePatchBottom;

		private bool hideBeforeLoadingFlag;

		private UICanvas.PARTS_TYPE partsType = UICanvas.PARTS_TYPE.IMAGE;

		private IResource loadingResource;

		private float rotateX;
		private float rotateY;
		private float rotateZ;

		public UIWrapImage(UICanvas _canvasPartsManager) : base(_canvasPartsManager) { }
		public UIWrapImage(UICanvas _canvasPartsManager, UICanvas.PARTS_TYPE partsType) : base(_canvasPartsManager) {
			this.partsType = partsType;
		}
		public void setHideBeforeLoading(bool _flag) {
			hideBeforeLoadingFlag = _flag;
		}

		protected override void createObjects() {
			objImage = (CanvasPartsImage)uiCanvas.create(partsType);
			addOptionalObj(objImage);

			// Disabled first, so the part stays hidden until an image is set just below or later
			// through setImage.
			if (hideBeforeLoadingFlag) {
				changeImageEnabled(false);
			}
			if (tex2d != null) {
				objImage.setImage(tex2d);
				checkShowImageAfterLoading();
			}
			// A size of 0 by 0 means none was given, so the wrapper adopts the part's own size
			// instead.
			if (width != 0 || height != 0) {
				objImage.setSize(width, height);
			} else {
				Vector2 imageSize = objImage.getSize();
				setSize((int)imageSize.x, (int)imageSize.y);
			}

			objImage.setPosition(x, y);

			if (useUvFlag) {
				objImage.setUVPixel(uvX, uvY, uvWidth, uvHeight);
			}
			if (colorChangedFlag) {
				objImage.setColor(color);
			}
			if (rotateX != 0 || rotateY != 0 || rotateZ != 0) {
				objImage.SetRotation(Quaternion.Euler(rotateX, rotateY, rotateZ));
			}
			if (flipSideFlag || flipVirticalFlag) {
				flip();
			}
			if (ninePatchFlag) {
				objImage.setNinePatchBorder(ninePatchLeft, ninePatchTop, ninePatchRight, ninePatchBottom);
			}
		}
		public void setImage(Object _texture2d) {
			tex2d = _texture2d;

			if (objImage != null) {
				objImage.setImage(tex2d);
				checkShowImageAfterLoading();
				if (useUvFlag) {
					objImage.setUVPixel(uvX, uvY, uvWidth, uvHeight);
				}
			}
		}

		public void setImageFromImageData(UIImageData _imageData) {
			setImage(_imageData.getTexture2d());
			// UV and size are taken only when the data uses UV. The size then follows
			// UIImageData.getWidth/getHeight: a 32x32 UV cell gives a 32x32 image unless a draw
			// size is set.
			if (_imageData.isUsingUV()) {
				setUVPixel(_imageData.getUvX(), _imageData.getUvY(), _imageData.getUvWidth(), _imageData.getUvHeight());
				setSize(_imageData.getWidth(), _imageData.getHeight());
			}
		}

		public void setImageResource(IResource _resource) {
			loadingResource = _resource;
		}

		protected override void updateNormal() {
			// Polled each update; once the resource is ready, its object becomes the image and the
			// reference is dropped, so it is applied once.
			if (loadingResource != null && loadingResource.IsReady()) {
				setImage(loadingResource.GetResource());
				loadingResource = null;
			}
		}

		private void checkShowImageAfterLoading() {
			if (hideBeforeLoadingFlag) {
				changeImageEnabled(true);
			}
		}

		public override void setPosition(int _x, int _y) {
			base.setPosition(_x, _y);
			if (objImage != null) {
				objImage.setPosition(_x, _y);
			}
		}

		public override void setAnimationOffsetPosition(int _animationOffsetX, int _animationOffsetY) {
			base.setAnimationOffsetPosition(_animationOffsetX, _animationOffsetY);
			if (objImage != null) {
				// The part is placed at the base position plus the offset, while x and y keep the
				// base position.
				objImage.setPosition(x + _animationOffsetX, y + _animationOffsetY);
			}
		}

		public override void setSize(int _width, int _height) {
			base.setSize(_width, _height);
			if (objImage != null) {
				objImage.setSize(width, height);
			}
		}

		public int getImageDataWidth() {
			if (objImage != null) {
				return objImage.getTextureDataWidth();
			}
			else return 0;
		}
		public int getImageDataHeight() {
			if (objImage != null) {
				return objImage.getTextureDataHeight();
			}
			else return 0;
		}

		/// <summary>
		/// Marks UV as in use, so later setImage calls and createObjects apply these values again.
		/// </summary>
		public void setUVPixel(int _uvX, int _uvY, int _uvWidth, int _uvHeight) {
			uvX = _uvX;
			uvY = _uvY;
			uvWidth = _uvWidth;
			uvHeight = _uvHeight;

			useUvFlag = true;
			if (objImage != null) {
				objImage.setUVPixel(uvX, uvY, uvWidth, uvHeight);
			}
		}
		public int getUVWidth() {
			return uvWidth;
		}
		public int getUVHeight() {
			return uvHeight;
		}

		public CanvasPartsImage getMainObj() {
			return objImage;
		}

		public override void setColor(Color _color) {
			color = _color;
			colorChangedFlag = true;
			if (objImage != null) {
				objImage.setColor(color);
			}
		}
		public Color getColor() {
			return color;
		}

		/// <summary>
		/// Keeps the stored RGB and replaces only the alpha. It goes through setColor, so the
		/// colour counts as changed and is replayed on a new part.
		/// </summary>
		public override void setAlphaColor(float _alpha) {
			Color tempColor = new Color(color.r,color.g,color.b,_alpha);
			setColor(tempColor);
		}

		public void setFullScreen() {
			setSize(UIGlobal.uiScreen.getWidth(), UIGlobal.uiScreen.getHeight());
			setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
		}

		public void setNinePatchBorder(float l, float t, float r, float b) {
			ninePatchFlag = true;
			ninePatchLeft = l;
			ninePatchTop = t;
			ninePatchRight = r;
			ninePatchBottom = b;

			if (objImage != null) {
				objImage.setNinePatchBorder(l, t, r, b);
			}
		}

		/// <summary>
		/// This method, the number methods and changeImageEnabled call objImage directly, so
		/// createObjects has to have run first.
		/// </summary>
		public void setNinePatchFillCenter(bool b) {
			objImage.setNinePatchFillCenter(b);
		}

		public void setNumberBaseUV(Vector2 uv) {
			objImage.setNumberBaseUV(uv);
		}

		public void setNumberBaseSize(Vector2 size) {
			objImage.setNumberBaseSize(size);
		}

		public void setNumberValue(int value) {
			objImage.setNumberValue(value);
		}

		public void setNumberDigit(int digit) {
			objImage.setNumberDigit(digit);
		}

		public void setNumberZeroPadding(bool b) {
			objImage.setNumberZeroPadding(b);
		}

		public void setNumberAnchor(NumberRawImageAnchor anchor) {
			objImage.setNumberAnchor(anchor);
		}


		public void setRotation(float _rotateX, float _rotateY, float _rotateZ) {
			rotateX = _rotateX;
			rotateY = _rotateY;
			rotateZ = _rotateZ;

			if(objImage != null) {
				objImage.SetRotation(Quaternion.Euler(rotateX, rotateY, rotateZ));
			}
		}

		public void setFlip(bool sideFlip, bool virticalFlip) {
			this.flipSideFlag = sideFlip;
			this.flipVirticalFlag = virticalFlip;
			flip();
		}
		/// <summary>
		/// Only reapplies the normal scale through setScale with the flag false. The flip flags are
		/// stored on the base beforehand, either by setFlip or before createObjects calls this.
		/// </summary>
		private void flip() {
			float scaleX = getNormalScaleX();
			float scaleY = getNormalScaleY();
			setScale(scaleX, scaleY, false);
		}

		/// <summary>
		/// Ready once an image object has been assigned, whether directly or from the polled
		/// resource.
		/// </summary>
		public bool isReady() {
			return tex2d != null;
		}

		public void changeImageEnabled(bool _enabled) {
			objImage.setEnabled(_enabled);
		}
	}
}
