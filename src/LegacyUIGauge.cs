/*
 * Draws a horizontal bar gauge: a grey nine-patch background with a UIGaugeBar child that uses the
 * same texture region and borders. SetWidth and SetValue both store their input and rerun
 * LocateObjects, which sizes the bar and background to the stored width minus 27, 16 high. For
 * example, a width of 85 gives 58 × 16. Callers should set a width before relying on the size,
 * since it starts at zero.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class LegacyUIGauge
	{
		private LegacyUIRawImage _baseImage;

		private UIGaugeBar _bar;

		private float _width;

		private int _maxValue;

		private int _currentValue;

		public LegacyUIGauge(RectTransform parent, LegacyUICreator uiCreator)
		{
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(parent);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(resource);
			_baseImage.SetUVPixel(223, 30, 16, 16);
			_baseImage.SetNinePatchBorder(7f, 7f, 7f, 7f);
			_baseImage.SetColor(Color.gray);
			// The bar is a child of the background, so it moves and hides with it.
			_bar = new UIGaugeBar(_baseImage.GetRectTransform(), resource, uiCreator);
			_bar.SetColor(new Color32(byte.MaxValue, 100, 100, byte.MaxValue));
			_bar.SetUVPixel(223, 30, 16, 16);
			_bar.SetNinePatchBorder(7f, 7f, 7f, 7f);
		}

		/// <summary>
		/// Safe to call again, since each part is nulled after it is destroyed.
		/// </summary>
		public void Destory()
		{
			if (_baseImage != null)
			{
				_baseImage.Destroy();
				_baseImage = null;
			}
			if (_bar != null)
			{
				_bar.Destroy();
				_bar = null;
			}
		}

		public void SetWidth(float width)
		{
			_width = width;
			LocateObjects();
		}

		public void SetValue(int current, int max)
		{
			_currentValue = current;
			_maxValue = max;
			_bar.SetMaxValue(_maxValue);
			_bar.SetValue(_currentValue);
			LocateObjects();
		}

		public void SetBaseColor(Color color)
		{
			_baseImage.SetColor(color);
		}

		public void SetBarColor(Color color)
		{
			_bar.SetColor(color);
		}

		private void LocateObjects()
		{
			_bar.SetBarSize(_width - 27f, 16f);
			_baseImage.SetSize(_width - 27f, 16f);
		}
	}
}
