/*
 * Spawns short floating number popups that show medals gained; each rises 60 units from near a
 * given point while fading out over one second. RequestCreateGetMedalInfo adds a popup to a list.
 * Update must run every frame to advance each popup with unscaled time and to destroy and remove
 * finished ones. Destroy clears all of them at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public class LegacyUICasinoGetMedal
    {
        private UICanvas _uiCanvas = null;
        private LegacyUICreator _uiCreator = null;

        /// <summary>
        /// Popups still alive; finished ones are removed during Update.
        /// </summary>
        private List<LegacyUICasinoGetMedalInfo> _getMedalInfo = new List<LegacyUICasinoGetMedalInfo>();

        private const float AnimationAllTime = 1.0f;

        public LegacyUICasinoGetMedal(UICanvas uiCanvas, LegacyUICreator uiCreator)
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
        }

        public void Update(){
            // Unscaled time keeps popups moving even while Time.timeScale is zero or slowed.
            float dt = Time.unscaledDeltaTime;

            // Iterates backwards so RemoveAt does not shift entries still to be visited. A popup
            // is removed on the Update after the one that set its end flag.
            for(int i = _getMedalInfo.Count - 1 ; 0 <= i ; i--)
            {
                if (_getMedalInfo[i].isEndAnimation)
                {
                    _getMedalInfo[i].Destroy();
                    _getMedalInfo.RemoveAt(i);
                }
                else{
                    _getMedalInfo[i].Update(dt);
                }
            }
        }

        public void Destroy(){
            for (int i = 0; i < _getMedalInfo.Count; i++)
            {
                _getMedalInfo[i].Destroy();
            }
            _getMedalInfo.Clear();
        }

        public void RequestCreateGetMedalInfo(Vector2 pos,int getMedal)
        {
            _getMedalInfo.Add(new LegacyUICasinoGetMedalInfo(_uiCanvas, _uiCreator, pos, getMedal));
        }

        /// <summary>
        /// One popup: a root object on the canvas with a number image child, plus its own timer.
        /// </summary>
        private class LegacyUICasinoGetMedalInfo
        {
            LegacyUIAnimationObjectNew _rootObject = null;
            RectTransform _rectTransform = null;
            NumberRawImage _numberImage = null;

            Vector2 _startPos, _goalPos;
            float _animTimeCount = 0;

            public bool isEndAnimation = false;

            public LegacyUICasinoGetMedalInfo(UICanvas uiCanvas, LegacyUICreator uiCreator, Vector2 pos, int getMedal)
            {
                _animTimeCount = 0;
                isEndAnimation = false;

                // Start is offset 30 right of and 40 below pos, which is taken in the root's
                // bottom-left-anchored coordinates; the goal is 60 above the start.
                _startPos = pos + new Vector2(30.0f, -40.0f);
                _goalPos = _startPos + new Vector2(0, 60.0f);

                _rootObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform);
                _rootObject.SetAnchor(RectTransformAnchor.BottomLeft);
                _rootObject.SetPosition(_startPos.x, _startPos.y);
                _rectTransform = _rootObject.GetTransform();

                Object UIResourceObject = UIResource.getResource(UIResource.NUM.TITLE_ILLUST);

                _numberImage = uiCreator.CreateNumberRawImage();
                _numberImage.rectTransform.SetParent(_rectTransform, false);
                _numberImage.rectTransform.SetAnchor(RectTransformAnchor.Center);
                _numberImage.texture = UIResourceObject as Texture2D;
                UIResource.setGraphicAlphaSplitMaterial(_numberImage.texture, true, _numberImage);
                _numberImage.SetBaseUV(new Vector2(0, 72));
                _numberImage.SetBaseSize(new Vector2(32, 48));
                _numberImage.SetAnchor(NumberRawImageAnchor.Center);
                int digit = GetDigitNumber(getMedal);
                _numberImage.SetDigit(digit);
                _numberImage.SetValue(getMedal);
                // Each digit gets 32 + 2 units: a 3-digit value gets width 102, and the number is
                // then scaled to 70%.
                _numberImage.rectTransform.sizeDelta = new Vector2((32+2) * digit, 48);
                _numberImage.rectTransform.localScale = new Vector3(0.7f,0.7f,0);
            }

            public void Update(float deltaTime)
            {
                _animTimeCount += deltaTime;
                // Progress is elapsed time divided by AnimationAllTime, passed through a quint
                // ease-in and clamped to 0..1. The same eased value drives both the rise and the
                // fade, so position and transparency stay in step.
                _rectTransform.anchoredPosition = MathHelper.Lerp(_startPos ,_goalPos, Mathf.Clamp01(EaseHelper.QuintEaseIn(_animTimeCount / AnimationAllTime))); ;
                _numberImage.color = new Color(1, 1, 1, 1 - Mathf.Clamp01(EaseHelper.QuintEaseIn(_animTimeCount / AnimationAllTime)));

                // Compares against 1 second, the same value as AnimationAllTime.
                if (1 <= _animTimeCount)
                {
                    isEndAnimation = true;
                }
            }

            public void Destroy()
            {
                if (_rootObject != null)
                {
                    _rootObject.Destroy();
                    _rootObject = null;
                }
            }

            /// <summary>
            /// Counts decimal digits by repeated division by 10: 4096 gives 4, and any value below
            /// 10, including 0 and negatives, gives 1.
            /// </summary>
            private int GetDigitNumber(int number)
            {
                int i = 1;
                int temp = number;

                while (temp >= 10)
                {
                    temp /= 10;
                    i++;
                }
                return i;
            }
        }
    }
}
