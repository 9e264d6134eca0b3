/*
 * Shows the time as hours and minutes in a white, right-aligned text element that the constructor
 * places inside the parent; the text changes only when RecreateTimeImage is called.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// Field用時計
	/// </summary>
	public class LegacyUIFieldClock
	{
		CustomText _currentTimeText = null;

		public LegacyUIFieldClock(RectTransform parent, LegacyUICreator uiCreator)
		{
			// 時間
			_currentTimeText = uiCreator.CreateClipRectText();
			_currentTimeText.transform.SetParent(parent, false);
			RectTransformExtension.SetAnchor(_currentTimeText.rectTransform, RectTransformAnchor.Center);
			_currentTimeText.alignment = TextAnchor.MiddleRight;
			_currentTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_currentTimeText.SetFontSize(20);
			_currentTimeText.SetPosition(-16.0f, -2.0f);
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy()
		{
			if (_currentTimeText != null) {
				// DestroyImmediate removes the text object at once rather than at the end of the
				// frame.
				UnityEngine.Object.DestroyImmediate(_currentTimeText.gameObject);
				_currentTimeText = null;
			}
		}

		/// <summary>
		/// 時計のテキストを更新
		/// </summary>
		public void RecreateTimeImage(int hour, int minute)
		{
			// Minute
			string mins = minute.ToString();
			// Minutes are zero-padded to two digits but hours are not, so hour 9 and minute 5 show
			// as 9:05.
			if (mins.Length == 1)
			{
				mins = "0" + mins;
			}

			// Hour
			string hors = hour.ToString();

			_currentTimeText.text = hors + ":" + mins;
		}

		/// <summary>
		/// 位置設定。
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_currentTimeText.SetPosition(x, y);
		}
	}
}
