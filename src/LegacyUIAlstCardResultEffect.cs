/*
 * Plays a one-word result caption ("Win" or "Lose") near the canvas center and can later fade it
 * out. The constructor and SetTypeWithStartAnimation pick the word, the color and the animation.
 * Update has to be called every frame to advance whichever animation matches the current type by
 * Time.deltaTime. StartOutAnimation switches the same text into a shrinking fade, and
 * GetIsAnimation turns false once more than 1.5 seconds of the current animation have passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIAlstCardResultEffect
    {
        public enum Type
        {
            Win,
            Lose,
            Out,
        }

        /// <summary>
        /// Duration of Win and Lose, and also the point at which every animation, Out included,
        /// clears _isAnimation.
        /// </summary>
        private const float AllAnimationTime = 1.5f;

        private FieldContext _fieldContext;

        private CustomText _text;
        /// <summary>
        /// End point of the Lose slide; Win places the text here at once.
        /// </summary>
        private Vector2 _centerPos;

        private Type _type;
        private bool _isAnimation;
        private float _animationTimeCount;

        public LegacyUIAlstCardResultEffect(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldContext fieldContext, Type effectType, Vector2 centerPos)
        {
            _fieldContext = fieldContext;

            _text = uiCreator.CreateText();
            _text.rectTransform.SetParent(uiCanvas.canvasTransform, false);
            _text.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _text.alignment = TextAnchor.MiddleCenter;
            _text.SetFontSize(64);
            _text.rectTransform.sizeDelta = new Vector2(192, 64);

            SetTypeWithStartAnimation(effectType, centerPos);
        }

        public bool GetIsAnimation()
        {
            return _isAnimation;
        }

        public void Destroy()
        {
            if (_text != null)
            {
                UnityEngine.Object.DestroyImmediate(_text.gameObject);
                _text = null;
            }
        }

        public void SetActive(bool b)
        {
            if (_text.IsActive() != b)
            {
                _text.SetActive(b);
            }
        }

        public void SetTypeWithStartAnimation(Type effectType, Vector2 centerPos)
        {
            _type = effectType;
            _isAnimation = true;
            _animationTimeCount = 0.0f;

            _centerPos = centerPos;

            // Only Win and Lose set the text and color; passing Out just restarts the clock and
            // keeps the previous word.
            switch (_type)
            {
                case Type.Win:
                    _text.text = "Win";
                    _text.color = UIGlobal.IMAGE_COLOR_RED;
                    _text.rectTransform.anchoredPosition = _centerPos;
                    break;
                // Lose sets no position here because LoseAnimation writes one every frame,
                // starting 64 left of and 100 above the center.
                case Type.Lose:
                    _text.text = "Lose";
                    _text.color = UIGlobal.IMAGE_COLOR_BLUE;
                    break;
            }
        }

        public void StartOutAnimation()
        {
            _type = Type.Out;
            _isAnimation = true;
            _animationTimeCount = 0.0f;
        }

        public void Update()
        {
            // Keeps running after _isAnimation turns false; time is clamped to 1, so the final
            // pose is simply reapplied each frame.
            switch (_type)
            {
                case Type.Win:
                    WinAnimation();
                    break;
                case Type.Lose:
                    LoseAnimation();
                    break;
                case Type.Out:
                    OutAnimation();
                    break;
            }
        }

        private void WinAnimation()
        {
            _animationTimeCount += Time.deltaTime;

            var time = Mathf.Clamp01(_animationTimeCount / AllAnimationTime);

            // BackEaseOut overshoots 1 before settling, so the font briefly grows past 64 and the
            // spin briefly passes 720 degrees, two full turns.
            var value = (int)(64 * MathHelper.Lerp(0.0f, 1.0f, time.BackEaseOut()));
            _text.SetFontSize(value);

            _text.rectTransform.localEulerAngles = Vector3.forward * MathHelper.Lerp(0.0f, 720, time.BackEaseOut());

            if (AllAnimationTime < _animationTimeCount)
            {
                _isAnimation = false;
            }
        }

        private void LoseAnimation()
        {
            _animationTimeCount += Time.deltaTime;

            var time = Mathf.Clamp01(_animationTimeCount / AllAnimationTime);

            Vector2 pos = new Vector2();
            // x moves linearly, y drops with a bounce easing, and alpha below rises linearly from
            // 0 to 1, all over the same 1.5 seconds.
            pos.x = MathHelper.Lerp(_centerPos.x -  64, _centerPos.x, time);
            pos.y = MathHelper.Lerp(_centerPos.y + 100, _centerPos.y, time.BounceEaseOut());
            _text.rectTransform.anchoredPosition = pos;

            var value = _text.color;
            value.a = MathHelper.Lerp(0.0f, 1.0f, time);
            _text.color = value;

            if (AllAnimationTime < _animationTimeCount)
            {
                _isAnimation = false;
            }
        }


        private void OutAnimation()
        {
            _animationTimeCount += Time.deltaTime;

            // Out uses its own 0.5-second scale, so size and alpha reach 0 after half a second,
            // but _isAnimation stays true until 1.5 seconds as in the other animations.
            var time = Mathf.Clamp01(_animationTimeCount / 0.5f);

            // フォント演出
            var value = (int)(64 * MathHelper.Lerp(1.0f, 0.0f, time.QuintEaseIn()));
            _text.SetFontSize(value);
            // アルファ
            Color color = _text.color;
            color.a = MathHelper.Lerp(1.0f, 0.0f, time);
            _text.color = color;

            if (AllAnimationTime < _animationTimeCount)
            {
                _isAnimation = false;
            }
        }
    }
}
