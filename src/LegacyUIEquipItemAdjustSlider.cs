/*
 * Builds a table-view row for adjusting a number: a title, a formatted value, a slider, and left
 * and right arrow buttons that step the slider. The constructor lays out every object once. Update
 * polls the repeat-capable arrow buttons and moves the slider by its step. The value label is
 * rebuilt from the slider's value through SetValueText whenever SetValue is called or the slider
 * raises its valueChanged callback. SetValueScale, SetFormat and SetUnit only store settings,
 * which take effect at the next text refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIEquipItemAdjustSlider : LegacyUITableViewItemBase
    {
        public const int Width = 504;
        public const int Height = 80;

        LegacyUIRawImage _baseImage; // ベースイメージ
        /// <summary>
        /// Public so callers can set the slider's range and step directly; this class reads the
        /// value and step only through GetValue and GetStep.
        /// </summary>
        public LegacyUISliderRawImage slider; // スライダー
        LegacyUIRawImageButton _leftArrowButton; // 左矢印
        /// <summary>
        /// A repeat wrapper created from the plain arrow button. Update polls this wrapper, not the
        /// button, so holding an arrow keeps stepping.
        /// </summary>
        LegacyUIRawImageRepeatButton _leftArrowRepeatButton; // リピートボタン
        LegacyUIRawImageButton _rightArrowButton; // 右矢印
        LegacyUIRawImageRepeatButton _rightArrowRepeatButton; // リピートボタン
        CustomText _titleText;
        CustomText _valueText;

        string _format = string.Empty;
        UnitType _unitType = UnitType.None;
        /// <summary>
        /// The shown value is the slider value divided by this, so the default of 1 shows the raw
        /// value.
        /// </summary>
        float _valueScale = 1f;

        public enum UnitType
        {
            None = 0,
            /// <summary>
            /// The only unit handled; it appends "%" to the formatted value.
            /// </summary>
            Percentage
        }

        public LegacyUIEquipItemAdjustSlider(RectTransform parent, LegacyUICreator uiCreator) : base(parent)
        {
            rectTransform.SetAnchor(RectTransformAnchor.Top);
            CreateObjects(uiCreator);
        }

        private void CreateObjects(LegacyUICreator uiCreator)
        {
            UnityEngine.Object resIcon = UIResource.getResource(UIPreset.GetCommonTexture());

            SetSize(Width, Height);

            // ベースのイメージを作る
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage( resIcon );
            _baseImage.SetUVPixel(808, 288, 56, 40);
            _baseImage.SetNinePatchBorder(24, 0, 24, 0);
            // The base image is scaled by 2, so its 252 × 40 size fills the 504 × 80 row.
            _baseImage.SetScale(2);
            _baseImage.SetSize(252, 40);

            _leftArrowButton = new LegacyUIRawImageButton(uiCreator);
            _leftArrowButton.SetParent(rectTransform);
            _leftArrowButton.SetAnchor(RectTransformAnchor.Center);
            _leftArrowButton.baseImage.SetImage(resIcon);
            _leftArrowButton.baseImage.SetUVPixel(920, 288, 32, 32);
            _leftArrowButton.SetSize(32, 32);
            _leftArrowButton.SetPosition(-132, 0);
            _leftArrowRepeatButton = _leftArrowButton.CreateRepeat();
            _leftArrowRepeatButton.SetInterval(0.0f);

            _rightArrowButton = new LegacyUIRawImageButton(uiCreator);
            _rightArrowButton.SetParent(rectTransform);
            _rightArrowButton.SetAnchor(RectTransformAnchor.Center);
            _rightArrowButton.baseImage.SetImage(resIcon);
            // The right arrow reuses the left arrow's texture region and is rotated 180 degrees to
            // point the other way.
            _rightArrowButton.baseImage.SetUVPixel(920, 288, 32, 32);
            _rightArrowButton.baseImage.SetRotation(180);
            _rightArrowButton.SetSize(32, 32);
            _rightArrowButton.SetPosition(228, 0);
            _rightArrowRepeatButton = _rightArrowButton.CreateRepeat();
            _rightArrowRepeatButton.SetInterval(0.0f);

            // スライダーを作成
            GameObject sliderObj = uiCreator.CreateRawImageSlider();
            sliderObj.transform.SetParent(rectTransform, false);
            slider = sliderObj.GetComponent<LegacyUISliderRawImage>();
            slider.SetPosition(new Vector2(48, 0));
            slider.SetThumbImage(resIcon);
            slider.SetThumbUVPixel(512, 288, 64, 64);
            slider.SetTrackImage(resIcon);
            slider.SetTrackUVPixel(768, 288, 40, 32);
            slider.SetTrackNinePatch(24, 0, 24, 0);
            slider.SetSize(new Vector2(312, 32));
            // Keeps the value label in step with changes made on the slider itself, such as a
            // drag.
            slider.valueChanged = ValueChangedCallback;

            // タイトル
            _titleText = uiCreator.CreateText();
            _titleText.transform.SetParent(rectTransform, false);
            _titleText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _titleText.alignment = TextAnchor.MiddleCenter;
            _titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE; // 表示文字色
            _titleText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _titleText.SetOutlineEnabled(true);
            _titleText.SetFontSize(22);
            _titleText.rectTransform.anchoredPosition = new Vector3(-196, 11);

            _valueText = uiCreator.CreateText();
            _valueText.transform.SetParent(rectTransform, false);
            _valueText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _valueText.alignment = TextAnchor.MiddleCenter;
            _valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE; // 表示文字色
            _valueText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _valueText.SetOutlineEnabled(true);
            _valueText.SetFontSize(22);
            _valueText.rectTransform.anchoredPosition = new Vector3(-196, -15);
        }

        public void SetTitle(string text)
        {
            _titleText.text = text;
        }

        /// <summary>
        /// The repeat buttons must be updated before their flags are read, or presses from this
        /// frame are missed.
        /// </summary>
        public void Update()
        {
            _leftArrowRepeatButton.Update();
            _rightArrowRepeatButton.Update();

            // Left is checked first, so if both arrows report a press in one frame, only the
            // decrement is applied.
            if( _leftArrowRepeatButton.GetPushedFlag() )
            {
                SoundManager.PlaySE(1003);
                // Steps by the slider's own step size. Unlike SetValue, this path does not call
                // SetValueText itself.
                slider.SetValue(slider.GetValue() - slider.GetStep());
            }
            else if( _rightArrowRepeatButton.GetPushedFlag() )
            {
                SoundManager.PlaySE(1003);
                slider.SetValue(slider.GetValue() + slider.GetStep());
            }
        }

        /// <summary>
        /// Sets the slider and refreshes the label right away, so the text is correct even before
        /// any callback.
        /// </summary>
        public void SetValue(int value)
        {
            slider.SetValue(value);
            SetValueText();
        }

        public void ValueChangedCallback(LegacyUISliderRawImage sender)
        {
            SetValueText();
        }

        private void SetValueText()
        {
            string sUnit = string.Empty;
            if (_unitType == UnitType.Percentage)
            {
                sUnit = "%";
            }

            // Uses float division, so a value of 50 with scale 100, format "F2" and Percentage
            // shows "0.50%". An empty format falls back to .NET's default numeric formatting, and
            // a zero scale gives infinity rather than an exception.
            _valueText.text = (slider.GetValue() / _valueScale).ToString(_format) + sUnit;
        }

        /// <summary>
        /// 数値をスケールする
        /// </summary>
        public void SetValueScale(float scale)
        {
            _valueScale = scale;
        }

        /// <summary>
        /// 数値の表示形式 F0, F2など
        /// </summary>
        public void SetFormat(string format)
        {
            _format = format;
        }

        /// <summary>
        /// 表示用の単位
        /// </summary>
        public void SetUnit(UnitType unitType)
        {
            _unitType = unitType;
        }
    }
}
