/*
 * Builds a labelled experience gauge inside its own "ExpGauge" object anchored to the top of the
 * parent. It holds an 85-wide LegacyUIGauge, so the bar is 58 wide, and an 18-point left-aligned
 * name text placed 105 units to its left. SetPosition and SetActive act on the container, so the
 * gauge and name move and hide together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIMenuExpGauge
	{
		private GameObject _gameObject;

		private RectTransform _transform;

		private LegacyUIGauge _gauge;

		private CustomText _name;

		public LegacyUIMenuExpGauge(RectTransform parent, LegacyUICreator uiCreator)
		{
			// All parts are parented under this container so they can be positioned and shown as
			// one unit.
			_gameObject = new GameObject("ExpGauge");
			_transform = _gameObject.AddComponent<RectTransform>();
			_transform.SetParent(parent, false);
			_transform.SetAnchor(RectTransformAnchor.Top);
			_gauge = new LegacyUIGauge(_transform, uiCreator);
			_gauge.SetWidth(85f);
			_name = uiCreator.CreateClipRectText();
			_name.transform.SetParent(_transform, false);
			_name.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_name.alignment = TextAnchor.MiddleLeft;
			_name.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_name.SetFontSize(18);
			_name.rectTransform.anchoredPosition = new Vector2(-105f, 2f);
		}

		/// <summary>
		/// Tears down the gauge parts and the name text; each is nulled, so a repeated call skips
		/// them.
		/// </summary>
		public void Destroy()
		{
			if (_gauge != null)
			{
				_gauge.Destory();
				_gauge = null;
			}
			if (_name != null)
			{
				UnityEngine.Object.DestroyImmediate(_name.gameObject);
				_name = null;
			}
		}

		public void SetName(string name)
		{
			_name.text = name;
		}

		public void SetValue(int current, int max)
		{
			_gauge.SetValue(current, max);
		}

		public void SetPosition(float x, float y)
		{
			_transform.anchoredPosition = new Vector2(x, y);
		}

		public void SetActive(bool b)
		{
			_gameObject.SetActive(b);
		}

		public void SetColor(Color baseColor, Color barColor)
		{
			_gauge.SetBaseColor(baseColor);
			_gauge.SetBarColor(barColor);
		}
	}
}
