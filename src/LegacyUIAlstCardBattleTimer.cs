/*
 * Shows a round countdown at the top of the canvas: a rounded background, a clock icon and a
 * centered count of whole seconds left. SetEndTime converts the server's UTC tick end time to a
 * DateTime and turns on the per-frame countdown. Each Update subtracts the field context's server
 * time from that end time and redraws the number until it reaches zero, then stops itself. While
 * the countdown runs, SetHeaderMessageType is ignored, so StopTimer has to come first for the text
 * to switch to a status word.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIAlstCardBattleTimer
    {
        /// <summary> 対戦タイマー種別 </summary>
        public enum HeaderMessageType
        {
            None,   // メッセージ無し
            Wait,   // 待機/開始
            Battle, // 勝負
            Result, // 結果発表
        };

        /// <summary>
        /// Shared size of the root animation object and the background image.
        /// </summary>
        private const int Width = 140;
        private const int Height = 48;
        private LegacyUIAnimationObjectNew _animObject;
        private UICanvas _uiCanvas;
        private FieldContext _fieldContext;

        private CustomText _uiTimer;
        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _timerIconImage;

        /// <summary>
        /// Gates both UpdateTimer and SetHeaderMessageType; SetEndTime sets it, and StopTimer
        /// clears it, whether called directly or by UpdateTimer when the count hits zero.
        /// </summary>
        private bool _isTimerUpdate;
        private long _endUtcTimeTicks;  // ラウンド終了のタイマーの時刻(サーバー時刻のUtc表現)
        /// <summary>
        /// Derived from _endUtcTimeTicks in SetEndTime; every remaining-time calculation compares
        /// against this value, not the raw ticks.
        /// </summary>
        private DateTime _limitDateTime;    // ラウンド終了のタイマーの時刻(DateTime表現）

        public LegacyUIAlstCardBattleTimer(UICanvas inUICanvas, FieldContext inFieldContext, LegacyUICreator uiCreator, FieldMessageResource message)
        {
            _uiCanvas = inUICanvas;
            _fieldContext = inFieldContext;
           
            // アニメーションコンポーネント生成　一番親となるアニメーションオブジェクトはそれぞれ閉じておく
            _animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "");
            _animObject.SetAnchor(RectTransformAnchor.Top);
            _animObject.SetSize(Width, Height);
            RectTransform parentTransform = _animObject.GetTransform();

            // The background and the icon both cut their pixel rectangles out of this same texture
            // through SetUVPixel.
            UnityEngine.Object res_start = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _baseImage.SetParent(parentTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(res_start);
            _baseImage.SetUVPixel(144, 328, 40, 40);
            _baseImage.SetNinePatchBorder(16, 0, 16, 0);//角丸
            _baseImage.SetSize(Width, Height);

            _timerIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _timerIconImage.SetParent(parentTransform);
            _timerIconImage.SetAnchor(RectTransformAnchor.Left);
            _timerIconImage.SetImage(res_start);
            _timerIconImage.SetUVPixel(280, 944, 40, 40);
            _timerIconImage.SetSize(40, 40);
            _timerIconImage.SetPosition(18, 0);

            _uiTimer = uiCreator.CreateClipRectText();
            _uiTimer.rectTransform.SetParent(parentTransform, false);
            _uiTimer.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _uiTimer.alignment = TextAnchor.MiddleCenter;
            _uiTimer.fontSize = 24;
            _uiTimer.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            // Shifted 16 right of center so the number clears the icon placed 18 from the left
            // edge.
            _uiTimer.SetPosition(16, 0);

            _isTimerUpdate = false;
        }

        public void LocateObject()
        {
            _animObject.SetPosition(0, -32);
        }

        public void Destroy()
        {
            if (_uiTimer != null)
            {
                UnityEngine.Object.DestroyImmediate(_uiTimer.gameObject);
                _uiTimer = null;
            }

            if (_baseImage != null)
            {
                _baseImage.Destroy();
                _baseImage = null;
            }
            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
            }
        }

        public void Update()
        {
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            if (!_isTimerUpdate)
            {
                return;
            }

            // The seconds are truncated: 4.7 seconds left displays "4". A negative difference
            // clamps to 0, so the zero frame draws "0" and stops the timer, and the display never
            // goes negative.
            TimeSpan time = _limitDateTime - _fieldContext.serverDateTime;
            float remainedTime = Mathf.Max((float)time.TotalSeconds, 0.0f);

            SetTimerText((int)remainedTime);

            if (remainedTime <= 0.0f)
            {
                StopTimer();
            }
        }

        public bool GetIsTimerEnd()
        {
            // Computed straight from the stored end time, whether or not the timer is running, so
            // it still answers after StopTimer; before any SetEndTime the end time is
            // default(DateTime) and this reports true.
            double remainedTime = (_limitDateTime - _fieldContext.serverDateTime).TotalSeconds;
            return (remainedTime <= 0.0) ? true : false;
        }

        /// <summary>
        /// 特定のメッセージを設定する。
        /// 使用時はStopTimer関数も呼び出されることを推奨する
        /// </summary>
        public void SetHeaderMessageType(HeaderMessageType messageType)
        {
            // タイマー動作中の場合は表示を変更しない
            if (_isTimerUpdate)
            {
                return;
            }

            switch (messageType)
            {
                case HeaderMessageType.Wait:
                    _uiTimer.text = "待機";
                    break;
                case HeaderMessageType.Battle:
                    _uiTimer.text = "勝負";
                    break;
                case HeaderMessageType.Result:
                    _uiTimer.text = "結果";
                    break;
            }
        }

        public void SetActive(bool b)
        {
            // The text and the root are toggled only when the root's state actually changes, so
            // repeated calls with the same value do nothing.
            if (_animObject.IsActive() != b)
            {
                _uiTimer.SetActive(b);
                _animObject.SetActive(b);
            }
        }

        private void SetTimerText(int remainedTime)
        {
            // Overwrites any status word set by SetHeaderMessageType.
            _uiTimer.text = remainedTime.ToString();
        }

        public void SetEndTime(long inEndUtcTimeTicks)
        {
            // カード対戦のラウンド終了時刻（UTC Ticks)
            _endUtcTimeTicks = inEndUtcTimeTicks;
            // ラウンド終了のタイマーの時刻(DateTime表現）
            _limitDateTime = ServerTime.UtcTicksToServerTime(_endUtcTimeTicks);

            // This must be set before the UpdateTimer call below, which otherwise returns at once.
            // That immediate call draws the first number and, for an end time already past, shows
            // "0" and stops.
            _isTimerUpdate = true;

            // 初回Update(0秒で変わる場合)
            UpdateTimer();
        }

        /// <summary>
        /// Freezes the last drawn number on screen; GetIsTimerEnd keeps following the clock.
        /// </summary>
        public void StopTimer()
        {
            _isTimerUpdate = false;
        }
    }
}
