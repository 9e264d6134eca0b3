/*
 * Builds a hidden, sliding window with a title, explanation text, a close button and a slider,
 * then fills it per setting in Open. Open shows one button per choice text and the slider only for
 * slider settings, and marks the current value's button as selected. Update and the slider
 * callback write a new choice back through SetInt and report the same data object through
 * pointerUpSelectedCallBack. Buttons are created as needed but never removed; the extra ones are
 * only hidden.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 設定 1 項目を選ぶウィンドウ。UIConfigData の選択肢をボタンで並べ (スライダーの項目はスライダー)、選ばれた値をコールバックで返す
	/// </summary>
	public class LegacyUIConfigWindow
	{
		public delegate void OnPointerUpSelectedCallBack(UIConfigData data);

		public const int Width = 552;
		public const int Height = 300;
		const float ButtonWidth = 120f;

		public OnPointerUpSelectedCallBack pointerUpSelectedCallBack = null;

		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private CustomText _explanationText;
		private LegacyUIRawImageButton _closeButton;
		private LegacyUISliderRawImage _slider;
		/// <summary>
		/// Null until Open, so Update does nothing before the first Open.
		/// </summary>
		private UIConfigData _data;

		public LegacyUIConfigWindow(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "ConfigWindow");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);

			RectTransform parent = _animObject.GetTransform();
			_window = new LegacyUIMenuWindow(parent, uiCreator);

			_explanationText = uiCreator.CreateText();
			_explanationText.rectTransform.SetParent(parent, false);
			_explanationText.rectTransform.sizeDelta = new Vector2(Width - 40f, 120f);

			_closeButton = new LegacyUIRawImageButton(uiCreator);
			_closeButton.SetParent(parent);
			_closeButton.SetSizeAndColliderSize(56f, 56f);
			// Example: 552 * 0.5 - 28 = 248 and 300 * 0.5 - 28 = 122, so the 56-square button sits
			// flush with the top-right corner.
			_closeButton.SetPosition(Width * 0.5f - 28f, Height * 0.5f - 28f);

			UnityEngine.Object image = UIResource.getResource(UIPreset.GetCommonTexture());
			GameObject sliderObj = uiCreator.CreateRawImageSlider();
			_slider = sliderObj.GetComponent<LegacyUISliderRawImage>();
			sliderObj.transform.SetParent(parent, false);
			_slider.SetThumbImage(image);
			_slider.SetThumbUVPixel(512, 288, 64, 64);
			_slider.SetTrackImage(image);
			_slider.SetTrackUVPixel(768, 288, 40, 32);
			_slider.SetTrackNinePatch(24, 0, 24, 0);
			_slider.SetSize(new Vector2(Width - 120f, 32f));

			SetSize(Width, Height);
		}

		public void Destroy()
		{
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <summary>選択肢を並べ、今の値のボタンを選択状態にする</summary>
		public void Open(UIConfigData data)
		{
			_data = data;
			_window.SetTitle(data.title);
			_explanationText.text = data.explanation;
			// A null choice array counts as zero choices, so all buttons are hidden.
			int num = data.valueTextArray != null ? data.valueTextArray.Length : 0;
			bool isSlider = data.configType == UIConfigData.ConfigType.Slider;
			_slider.gameObject.SetActive(isSlider);
			if (isSlider)
			{
				// The callback is removed while the range and value are set, so these programmatic
				// changes are not reported as the user's choice.
				_slider.valueChanged = null;
				_slider.SetRange(data.valueMin, data.valueMax);
				_slider.SetValue(data.currentValue);
				_slider.valueChanged = OnSliderValueChanged;
			}
			// Buttons only grow; with fewer choices the extras are hidden below.
			if (num > _window.GetButtonNum()) _window.CreateButtons(num);
			for (int i = 0; i < _window.GetButtonNum(); i++)
			{
				LegacyUIRawImageButton button = _window.GetButton(i);
				button.SetActive(i < num);
				if (i >= num) continue;
				// The current value is used as a button index, so the value must equal its
				// choice's position.
				_window.SetButton(i, i == data.currentValue ? LegacyUIMenuWindow.ButtonType.Selected : LegacyUIMenuWindow.ButtonType.Normal, data.valueTextArray[i]);
				_window.SetButtonSize(i, ButtonWidth);
				// Centres the row: with 3 choices, (i - 1) * 128 gives -128, 0 and 128.
				_window.SetButtonPosition(i, (i - (num - 1) * 0.5f) * (ButtonWidth + 8f));
			}
		}

		public void Update()
		{
			if (_data == null) return;
			for (int i = 0; i < _window.GetButtonNum(); i++)
			{
				LegacyUIRawImageButton button = _window.GetButton(i);
				if (!button.IsActive() || !button.GetPushedFlag()) continue;
				button.ClearPushedStatus();
				// Pushing the choice already selected does nothing.
				if (i == _data.currentValue) continue;
				_data.SetInt(i);
				for (int j = 0; j < _window.GetButtonNum(); j++)
				{
					// Only visible buttons are re-marked, so hidden ones keep their old type.
					if (_window.GetButton(j).IsActive()) _window.SetButtonType(j, j == i ? LegacyUIMenuWindow.ButtonType.Selected : LegacyUIMenuWindow.ButtonType.Normal);
				}
				if (pointerUpSelectedCallBack != null) pointerUpSelectedCallBack(_data);
			}
			if (_closeButton.IsActive() && _closeButton.GetPushedFlag())
			{
				_closeButton.ClearPushedStatus();
				StartCloseAnimation();
			}
		}

		private void OnSliderValueChanged(LegacyUISliderRawImage sender)
		{
			// Each slider change is written and reported at once, not only on release.
			_data.SetInt(sender.GetValue());
			if (pointerUpSelectedCallBack != null) pointerUpSelectedCallBack(_data);
		}

		public void SetActiveCloseButton(bool b)
		{
			_closeButton.SetActive(b);
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
			_window.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
		}

		public void SetActive(bool b)
		{
			_animObject.SetActive(b);
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void SetEnableControl(bool b)
		{
			_window.SetEnableControl(b);
			_closeButton.SetEnableControl(b);
			_slider.SetEnabled(b);
			for (int i = 0; i < _window.GetButtonNum(); i++) _window.GetButton(i).SetEnableControl(b);
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
			// Controls turn on with opening and off with closing, so the window cannot be used
			// while it slides out.
			SetEnableControl(true);
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}
	}
}
