/*
 * Repeats a button's pointerDown callback while the pointer stays on it. A press, or an enter
 * while the pointer is selected, starts a lazily created TimerCommand with the initial delay and
 * stores the event. An exit or release stops the timer and clears the stored event. Update ticks
 * the timer only while it runs. Each timeout switches the timer to the repeat interval and sends
 * pointerDown again with the stored event, or stops the timer once the pointer is no longer
 * selected or interaction is off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro {
    public class LegacyUIRepeatButton : LegacyUIButton {
        private const float Delay = 0.3f;
        private const float Interval = 0.1f;

        private TimerCommand _timer = null;
        private PointerEventData _currentEventData = null;

        /// <summary>
        /// A new delay takes effect at the next StartTimer. A new interval takes effect at the next
        /// timeout.
        /// </summary>
        float _delay = Delay;
        float _interval = Interval;

        public LegacyUIRepeatButton() {
        }

        public void SetDelay(float delay) {
            _delay = delay;
        }

        public float GetDelay() {
            return _delay;
        }

        public void SetInterval(float interval) {
            _interval = interval;
        }

        public float GetInterval() {
            return _interval;
        }

        //////////////////////////////////////////////////////////////////////////////
        // base extension
        public override void OnPointerEnter(PointerEventData e) {
            base.OnPointerEnter(e);
            if (IsPointerSelected()) {
                StartTimer();
                _currentEventData = e;
            }
        }

        public override void OnPointerExit(PointerEventData e) {
            base.OnPointerExit(e);
            if (IsPointerSelected()) {
                StopTimer();
                _currentEventData = null;
            }
        }

        public override void OnPointerDown(PointerEventData e) {
            base.OnPointerDown(e);
            if (IsPointerSelected()) {
                StartTimer();
                _currentEventData = e;
            }
        }

        public override void OnPointerUp(PointerEventData e) {
            if (IsPointerSelected()) {
                StopTimer();
                _currentEventData = null;
            }
            base.OnPointerUp(e);
        }
            
        //////////////////////////////////////////////////////////////////////////////
        void Update() {
            if (_timer != null && _timer.IsRun()) {
                _timer.Update();
            }
        }

        void StartTimer() {
            if (_timer == null) {
                _timer = new TimerCommand();
                _timer.Callback = OnTimeout;
            }
            // Each start resets the wait to the initial delay, so a new press or enter restarts
            // the wait instead of carrying on with the faster repeat.
            _timer.SetInterval(_delay);
            _timer.Start();
        }

        void StopTimer() {
            if (_timer != null) {
                _timer.Stop();
            }
        }

        void OnTimeout() {
            // This is set before the check, so every timeout after the first uses the repeat
            // interval.
            _timer.SetInterval(_interval);
            if (IsPointerSelected() && IsUserInteractionEnabled()) {
                if (pointerDown != null) {
                    pointerDown(this, _currentEventData);
                }
            } else {
                _timer.Stop();
            }
        }
    }
}
