/*
 * Draws a horizontal gauge as a nine-patch image anchored at its left edge, with a width of
 * value/max times the configured bar length. The setters only store the UV rectangle, bar size and
 * max value, and SetValue applies them, so all of these must be set before SetValue is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class UIGaugeBar {

		private LegacyUIRawImage _barImage;

		private int _maxValue;
		private int _value;
		private float _barLength;
		private float _barWidth;
		private int _uvX;
		private int _uvY;
		private int _uvWidth, _uvHeight;
		private float _nineLeft, _nineRight, _nineTop, _nineBottom;

		public UIGaugeBar(RectTransform parent, UnityEngine.Object texture, LegacyUICreator uiCreator) {

			_barImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch,uiCreator);
			_barImage.SetParent(parent);
			_barImage.SetAnchor(RectTransformAnchor.Left);

			_barImage.SetImage(texture);
		}
		public UIGaugeBar(RectTransform parent, UnityEngine.Object texture,LegacyUIRawImage.ImageType type, LegacyUICreator uiCreator) {

			_barImage = new LegacyUIRawImage(type,uiCreator);
			_barImage.SetParent(parent);
			_barImage.SetAnchor(RectTransformAnchor.Left);

			_barImage.SetImage(texture);
		}


		public UIGaugeBar(Transform transform) {
			_barImage = new LegacyUIRawImage(transform.GetComponent<RawImage>());
		}

		public void Destroy() {
			if (this._barImage != null) {
				this._barImage.Destroy();
				this._barImage = null;
			}
		}

		public void SetUVPixel(int x, int y, int width, int height) {
			this._uvX = x;
			this._uvY = y;
			this._uvWidth = width;
			this._uvHeight = height;
		}

		// サイズのみ調整できる
		public void SetUVSize(int width, int height) {
			this._uvWidth = width;
			this._uvHeight = height;
		}


		public void SetNinePatchBorder(float l, float t, float r, float b) {
			this._nineLeft = l;
			this._nineRight = r;
			this._nineTop = t;
			this._nineBottom = b;
			_barImage.SetNinePatchBorder(l, t, r, b);
		}

		public void SetColor(Color color) {
			_barImage.SetColor(color);
		}

		public void SetActive(bool b) {
			_barImage.SetActive(b);
		}

		public void SetBarSize(float length, float width) {
			_barLength = length;
			_barWidth = width;
		}

		public void SetMaxValue(int maxValue) {
			_maxValue = maxValue;
		}

		/// <summary>
		/// Example: length 200, max 100, value 50 gives a width of 100 and rightMargin 100. With a
		/// right border of 10, borderR = max(0, 10-100) = 0 and the UV width loses those 10 pixels,
		/// which trims the right cap as the bar gets shorter. A full bar keeps the whole UV and its
		/// borders.
		/// </summary>
		public void SetValue(int value) {
			_value = value;
			_barImage.SetSize(_value / (float)_maxValue * this._barLength, _barWidth);

			float width = _uvWidth;
			float borderR = _nineRight;
			float borderL = _nineLeft;
			//right
			float rightMargin = _barLength - _barImage.GetSize().x;
			if (rightMargin > 0) {
				borderR = Mathf.Max(0, (_nineRight - rightMargin));
				width = _uvWidth - _nineRight + borderR;
			}
			//left
			if (_nineLeft > _barImage.GetSize().x) {
				width = _barImage.GetSize().x;
				borderR = 0;
				borderL=0;
			}
			_barImage.SetUVPixel(_uvX, _uvY, (int)width, _uvHeight);
			_barImage.SetNinePatchBorder(borderL, _nineTop, borderR, _nineBottom);
			// Placing the centre at half the width keeps the left edge fixed, so the bar grows to
			// the right.
			_barImage.SetPosition(_barImage.GetSize().x * 0.5f, 0);
		}
	}
}
