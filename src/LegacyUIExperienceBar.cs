/*
 * Draws an experience gauge for a percentage that can run past 100, drawing and printing only the
 * part inside the current level. Callers set a start with SetNowValue and an end with
 * SetTargetValue, then call StartAnimation, then call UpdateAnimation each frame until isAnimation
 * turns false. SetSkipAnimation jumps straight to the end, and after it every later target takes
 * effect at once.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 経験値バー。値は百分率で、100 を越える分はレベルアップの回数 (250 = 2 回上がって 50%)
	/// </summary>
	public class LegacyUIExperienceBar : LegacyUIObjectBase
	{
		const float Width = 400f;
		const float Height = 16f;
		/// <summary>1 フレームで進む百分率</summary>
		const int AnimationStep = 2;

		LegacyUIRawImage _frameImage;
		LegacyUIRawImage _gaugeImage;
		CustomText _expText;
		CustomText _percentText;
		int _nowValue;
		int _targetValue;
		bool _skipAnimation;
		bool _animation;

		public LegacyUIExperienceBar(RectTransform parent, LegacyUICreator uiCreator)
			: base(parent, "ExperienceBar")
		{
			SetSize(Width, Height);
			_frameImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_frameImage.SetParent(_rectTransform);
			_frameImage.SetColor(new Color(0f, 0f, 0f, 0.6f));
			_frameImage.SetSize(Width, Height);
			_gaugeImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_gaugeImage.SetParent(_rectTransform);
			_gaugeImage.SetAnchor(RectTransformAnchor.Left);
			// CreateText halves x again, so the two texts land at x -100 and 100, each 200 wide,
			// splitting the area above the bar into a left half and a right half.
			_expText = CreateText(uiCreator, TextAnchor.MiddleLeft, -Width * 0.5f);
			_percentText = CreateText(uiCreator, TextAnchor.MiddleRight, Width * 0.5f);
			ResetValue();
		}

		CustomText CreateText(LegacyUICreator uiCreator, TextAnchor alignment, float x)
		{
			CustomText text = uiCreator.CreateText();
			text.rectTransform.SetParent(_rectTransform, false);
			text.alignment = alignment;
			text.rectTransform.anchoredPosition = new Vector2(x * 0.5f, Height + 4f);
			text.rectTransform.sizeDelta = new Vector2(Width * 0.5f, 24f);
			return text;
		}

		public void SetDestroy()
		{
			Destroy();
		}

		public void ResetValue()
		{
			_nowValue = 0;
			_targetValue = 0;
			_skipAnimation = false;
			_animation = false;
			UpdateGauge();
		}

		public void SetNowValue(int value)
		{
			_nowValue = value;
			UpdateGauge();
		}

		/// <summary>目標値。スキップ指定中は即座にそこまで進む</summary>
		public void SetTargetValue(int value)
		{
			_targetValue = value;
			if (_skipAnimation)
			{
				// While skipping, Max keeps the gauge from moving backwards when a lower target
				// arrives.
				_nowValue = Mathf.Max(_nowValue, _targetValue);
				UpdateGauge();
			}
		}

		public void StartAnimation()
		{
			// A target at or below the current value never starts an animation, so the gauge does
			// not run backwards.
			_animation = _nowValue < _targetValue;
		}

		public void SetSkipAnimation()
		{
			_skipAnimation = true;
			// Skip stays set until ResetValue, so every later SetTargetValue also applies at once.
			if (_animation) _nowValue = _targetValue;
			_animation = false;
			UpdateGauge();
		}

		public bool isAnimation()
		{
			return _animation;
		}

		public void UpdateAnimation()
		{
			if (!_animation) return;
			// Min stops at the target, e.g. 48 heading for 49 gives 49, not 50; going from 0 to
			// 250 takes 125 calls.
			_nowValue = Mathf.Min(_nowValue + AnimationStep, _targetValue);
			_animation = _nowValue < _targetValue;
			UpdateGauge();
		}

		/// <summary>現在の経験値と増加量 (0 なら増加なし)</summary>
		public void SetExpText(int exp, int add)
		{
			_expText.text = add > 0 ? string.Format("EXP {0} (+{1})", exp, add) : string.Format("EXP {0}", exp);
		}

		public void SetPercentText(int percent)
		{
			_percentText.text = percent + "%";
		}

		void UpdateGauge()
		{
			// レベルの区切りちょうど (100, 200...) は満タンで見せる
			int fill = _nowValue > 0 && _nowValue % 100 == 0 ? 100 : _nowValue % 100;
			// For a value of 250, fill is 50, which gives a 200-wide gauge at x 100; for 0 the
			// gauge has zero width.
			_gaugeImage.SetSize(Width * fill / 100f, Height);
			_gaugeImage.SetPosition(Width * fill / 200f, 0f);
			SetPercentText(fill);
		}
	}
}
