/*
 * Turns pointer down, drag and up events into gesture callbacks: touch begin, tap, double tap,
 * swipe, drag, drag end, and two-pointer pinch, rotate and translate updates. The Process*Event
 * handlers only queue events. Update runs once per frame and handles the queued downs, then moves,
 * then ups, clearing each list after use. _allEvents holds the pointers that are still pressed
 * across frames and decides between one-pointer and two-pointer handling. A velocity tracker fed
 * in every phase supplies the release speed. When double tap is enabled, taps wait in _tapCount
 * until the double-tap window passes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro
{
    /// <summary>
    /// ジェスチャアレコグナイザー
    /// </summary>
    public class LegacyUIGestureRecognizer
    {
        #region Public Fields

        /// <summary>
        /// ピンチと判定する閾値
        /// </summary>
        public const float PinchThreshold = -0.3f;

        /// <summary>
        /// タッチ開始時に発生するコールバック
        /// </summary>
        public TouchBeginCallback touchBegin;

        /// <summary>
        /// タップ時に発生するコールバック
        /// </summary>
        public TapCallback tap;

        /// <summary>
        /// ダブルタップ時に発生するコールバック
        /// </summary>
        public TapCallback doubleTap;

        /// <summary>
        /// スワイプ時に発生するコールバック
        /// </summary>
        public SwipeCallback swipe;

        /// <summary>
        /// ドラッグ開始、ドラッグ時に発生するコールバック
        /// </summary>
        public DragCallback drag;

        /// <summary>
        /// ドラッグ終了時に発生するコールバック
        /// </summary>
        public DragEndCallback dragEnd;

        /// <summary>
        /// 操作開始時に発生するコールバック
        /// </summary>
        public ManipulatorStartCallback manipulatorStart;

        /// <summary>
        /// 操作開始以降、操作終了までに発生するコールバック
        /// </summary>
        public ManipulatorUpdateCallback manipulatorUpdate;

        #endregion

        #region Private Fields
        
        /// <summary>
        /// 対象のビュー
        /// </summary>
        private LegacyUIView _view = null;

        /// <summary>
        /// 前フレームのズーム距離
        /// </summary>
        private float _prevZoomDistance = 0f;

        /// <summary>
        /// 前回のタップ時間
        /// </summary>
        private float _prevTapTime = 0f;

        /// <summary>
        /// 前回のタップ位置
        /// </summary>
        private Vector2 _prevTapPosition = new Vector2();

        /// <summary>
        /// 回転
        /// </summary>
        private float _prevRotation = 0f;

        /// <summary>
        /// 有効かどうかのフラグ
        /// </summary>
        private bool _enabled = true;

        /// <summary>
        /// MouseDown,TouchBeginイベントリスト
        /// </summary>
        private List<PointerEventData> _downEvents;

        /// <summary>
        /// MouseUp,TouchEndイベントリスト
        /// </summary>
        private List<PointerEventData> _upEvents;

        /// <summary>
        /// MouseMove,TouchMoveイベントリスト
        /// </summary>
        private List<PointerEventData> _moveEvents;

        /// <summary>
        /// DOWNとUPだけ合わせたんで無くなった MouseDown,TouchBeginイベントリスト
        /// ※_downEventsは、この処理が走ると_downEvents.Clear()されてしまいます
        /// そのため、_allEventsを作り、それを使うようにします
        /// </summary>
        private List<PointerEventData> _allEvents;

        /// <summary>
        /// ドラッグ時の速度を管理するベロシティートラッカー
        /// </summary>
        private LegacyUIVelocityTracker _velocityTracker = new LegacyUIVelocityTracker();

        /// <summary>
        /// スワイプと判定する最小の速度
        /// </summary>
        private float _minSwipeVelocity = 800f;
        
        /// <summary>
        /// ホールド判定の閾値時間
        /// </summary>
        private float _holdThresholdTime = 0.5f;

        /// <summary>
        /// ドラッグ判定する距離
        /// </summary>
        private float _dragDistance = 50f;

        /// <summary>
        /// ダブルタップ判定する時間
        /// </summary>
        private float _doubleTapTime = 0.3f;

        /// <summary>
        /// ダブルタップ可能?
        /// </summary>
        private bool _doubleTapEnabled = false;

        /// <summary>
        /// ホールド判定が可能?
        /// </summary>
        private bool _holdEnabled = true;

        /// <summary>
        /// ドラッグのイベント(最適化の為)
        /// </summary>
        private LegacyUIManipulatorEvent _manipulatorEvent = new LegacyUIManipulatorEvent();

        /// <summary>
        /// タップカウント
        /// </summary>
        private int _tapCount = 0;

        #endregion

        #region Public Methods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LegacyUIGestureRecognizer()
        {
            // All four lists start empty and are never reassigned; only their contents change.
            this._downEvents = new List<PointerEventData>();
            this._upEvents = new List<PointerEventData>();
            this._moveEvents = new List<PointerEventData>();
            this._allEvents = new List<PointerEventData>();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // While disabled, the queues are not touched; SetEnabled(false) has already emptied
            // them.
            if (!_enabled)
            {
                return;
            }

            // Downs are handled first so a pointer pressed and released in the same frame still
            // reports its begin before its release.
            if (this._downEvents.Count > 0)
            {
                ProcessDownEvents(this._downEvents, this._allEvents);
                // Clearing after processing means each queued event is handled exactly once.
                this._downEvents.Clear();
            }

            if (this._moveEvents.Count > 0)
            {
                ProcessMoveEvents(this._moveEvents, this._allEvents);
                this._moveEvents.Clear();
            }

            // Ups come last so the release velocity includes samples from this frame's moves.
            if (this._upEvents.Count > 0)
            {
                ProcessUpEvents(this._upEvents, this._allEvents);
                this._upEvents.Clear();
            }

            // Flushes a deferred tap once the double-tap window has passed without a second tap;
            // e.g. with _doubleTapTime 0.3 and a tap at 10.0, tap fires on the first frame at or
            // after 10.3 with tapCount 1.
            if (_tapCount > 0 && !IsDoubleTapTimeWithin())
            {
                if (tap != null)
                {
                    LegacyUITapEvent e = new LegacyUITapEvent();
                    e.position = _prevTapPosition;
                    e.tapCount = _tapCount;

                    this.tap(this, e);
                }
                // The count is reset even with no tap listener, so an old tap cannot pair with a
                // later one.
                this._tapCount = 0;
            }
        }

        #region Access Method

        /// <summary>
        /// 対象のビューを設定
        /// </summary>
        public void SetView(LegacyUIView view)
        {
            _view = view;
        }

        /// <summary>
        /// 対象のビューを取得
        /// </summary>
        public LegacyUIView GetView()
        {
            return _view;
        }

        /// <summary>
        /// 有効無効の設定
        /// </summary>
        public void SetEnabled(bool b)
        {
            if (_enabled != b)
            {
                // Disabling drops every queued and held pointer, so a pointer still down while
                // disabled is absent from _allEvents after re-enabling.
                _enabled = b;
                if (!_enabled)
                {
                    _downEvents.Clear();
                    _upEvents.Clear();
                    _moveEvents.Clear();
                    _allEvents.Clear();
                }
            }
        }

        /// <summary>
        /// 有効かどうかを判定
        /// </summary>
        public bool IsEnabled()
        {
            return _enabled;
        }

        /// <summary>
        /// ダブルタップをチェックするかを設定
        /// </summary>
        public void SetDoubleTapEnabled(bool b)
        {
            // Only affects later releases; a tap already counted is still flushed by Update.
            _doubleTapEnabled = b;
        }

        /// <summary>
        /// ダブルタップをチェックするかを取得
        /// </summary>
        public bool IsDoubleTapEnabled()
        {
            return _doubleTapEnabled;
        }

        /// <summary>
        /// ホールド判定の閾値時間を指定する
        /// </summary>
        public void SetHoldThresholdTime(float time)
        {
            // Compared with the time elapsed since the released pointer's clickTime; 0.5 seconds
            // by default.
            _holdThresholdTime = time;
        }

        /// <summary>
        /// ホールド判定が可能かどうかを設定(trueなら可能)
        /// </summary>
        public void SetHoldEnabled(bool b)
        {
            _holdEnabled = b;
        }

        /// <summary>
        /// ホールド判定が可能かどうかを取得(trueなら可能)
        /// </summary>
        public bool IsHoldEnabled()
        {
            return _holdEnabled;
        }

        /// <summary>
        /// スワイプと判定する最小の速度を設定
        /// </summary>
        public void SetMinSwipeVelocity(float velocity)
        {
            // Checked against each axis of the release velocity separately, not against its
            // length.
            _minSwipeVelocity = velocity;
        }

        /// <summary>
        /// スワイプと判定する最小の速度を取得
        /// </summary>
        public float GetMinSwipeVelocity()
        {
            return _minSwipeVelocity;
        }

        /// <summary>
        /// ドラッグ判定する距離を設定
        /// </summary>
        public void SetDragDistance(float distance)
        {
            // Used squared in ProcessUpEvents, so a negative value acts like its absolute value.
            _dragDistance = distance;
        }

        /// <summary>
        /// ドラッグ判定する距離を取得
        /// </summary>
        public float GetDragDistance()
        {
            return _dragDistance;
        }

        /// <summary>
        /// ダブルタップ判定する時間を設定
        /// </summary>
        public void SetDoubleTapTime(float time)
        {
            // Measured in unscaled seconds, so Time.timeScale does not stretch the window.
            _doubleTapTime = time;
        }

        /// <summary>
        /// ダブルタップ判定する時間を取得
        /// </summary>
        public float GetDoubleTapTime()
        {
            return _doubleTapTime;
        }

        #endregion

        #region Event Process

        /// <summary>
        /// MouseDown,TouchBeginイベントをセット
        /// </summary>
        public void ProcessDownEvent(PointerEventData e)
        {
            if (!_enabled)
            {
                return;
            }

            // 既に登録済のイベントがあれば、登録しない
            for(int i = this._allEvents.Count-1; i >= 0; --i)
            {
                var tmp = this._allEvents[i];
                if(tmp.pointerId == e.pointerId)
                {
                    return;
                }
            }

            // Queued for this frame's down handling, and kept in _allEvents until the matching up
            // removes it; the loop above keeps pointer ids unique there.
            this._downEvents.Add(e);
            this._allEvents.Add(e);
        }

        /// <summary>
        /// MouseUp,TouchEndイベントをセット
        /// </summary>
        public void ProcessUpEvent(PointerEventData e)
        {
            if (!_enabled)
            {
                return;
            }
            // The up is queued whether or not its pointer is still in _allEvents.
            this._upEvents.Add(e);

            // Removes the single entry with that id; because ids are unique, at most one can
            // match.
            for(int i = this._allEvents.Count-1; i >= 0; --i)
            {
                var tmp = this._allEvents[i];
                if(tmp.pointerId == e.pointerId)
                {
                    this._allEvents.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// MouseMove,TouchMoveイベントをセット
        /// </summary>
        public void ProcessMoveEvent(PointerEventData e)
        {
            if (!_enabled)
            {
                return;
            }
            // Moves are only queued; Update decides from _allEvents whether they count as a
            // one-pointer drag or a two-pointer manipulation.
            this._moveEvents.Add(e);
        }

        /// <summary>
        /// MouseDown,TouchBeginイベントを処理
        /// </summary>
        public void ProcessDownEvents(List<PointerEventData> events, List<PointerEventData> allEvents)
        {
            // The tracker sees the new downs before either branch, so later velocity reads include
            // these pointers.
            _velocityTracker.ProcessDownEvents(events);

            // ピンチ、回転判定のためイベント数を確認
            if(allEvents.Count == 2)
            {
                // Exactly two held pointers start a manipulation, and their distance and angle
                // become the baselines that ProcessMoveEvents subtracts from. With one held
                // pointer, or three or more, touchBegin fires instead.
                var e1 = allEvents[0];
                var e2 = allEvents[1];

                // The distance and the angle both use the current positions.
                _prevZoomDistance = Vector2.Distance(e1.position, e2.position);
                var diff = e2.position - e1.position;
                // Angle in degrees of the line from the first pointer to the second; e.g. a second
                // pointer straight above the first gives 90.
                _prevRotation = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

                if (manipulatorStart != null)
                {
                    this.manipulatorStart(this);
                }
            }
            else
            {
                if (touchBegin != null)
                {
                    // Only the first down queued this frame is reported, even if several arrived.
                    PointerEventData prev = events[0];
                    LegacyUITouchBeginEvent e = new LegacyUITouchBeginEvent();
                    e.position = prev.position;
                    this.touchBegin(this, e);
                }
            }
        }

        /// <summary>
        /// MouseUp,TouchEndイベントを処理
        /// </summary>
        public void ProcessUpEvents(List<PointerEventData> events, List<PointerEventData> allEvents)
        {
            // 力を抜く直前の速度
            _velocityTracker.ComputeVelocity();
            Vector2 velocity = _velocityTracker.GetVelocity(0);
            _velocityTracker.ProcessUpEvents(events);

            // タップの状態、スワイプの状態を確認
            PointerEventData prev = events[0];
            // Only the first up of the frame decides the gesture. Unscaled time keeps hold and
            // double-tap timing independent of Time.timeScale.
            float nowTime = Time.unscaledTime;

            // 長押し状態?
            bool isHold;
            if (_holdEnabled)
            {
                // E.g. with the default 0.5, a release 0.6 seconds after clickTime is a hold, and
                // none of tap, swipe or drag end fires.
                isHold = nowTime - prev.clickTime >= _holdThresholdTime;
            }
            else
            {
                isHold = false;
            }

            // 操作としてスワイプになりうるか?
            bool canSwipe;
            if (isHold)
            {
                canSwipe = false;
            }
            else
            {
                // Either axis alone can qualify; with 800, a velocity of (600, -850) is a swipe
                // through its y part.
                canSwipe = MathHelper.Abs(velocity.x) > _minSwipeVelocity || MathHelper.Abs(velocity.y) > _minSwipeVelocity;
            }

            if (canSwipe)
            {
                if (swipe != null)
                {
                    // The value is in degrees, from -180 to 180; e.g. velocity (0, 900) gives 90
                    // and maps to Up, while (-900, 10) gives about 179.4 and maps to Left.
                    float radian = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                    LegacyUISwipeGestureDirection direction = LegacyUISwipeGestureDirection.Left;
                    if (radian >= -135 && radian < -45)
                    {
                        direction = LegacyUISwipeGestureDirection.Down;
                    }
                    else if (radian >= -45 && radian < 45)
                    {
                        direction = LegacyUISwipeGestureDirection.Right;
                    }
                    else if (radian >= 45 && radian < 135)
                    {
                        direction = LegacyUISwipeGestureDirection.Up;
                    }
                    else if (radian >= 135 || radian < -135)
                    {
                        direction = LegacyUISwipeGestureDirection.Left;
                    }
                    LegacyUISwipeEvent e = new LegacyUISwipeEvent();
                    e.direction = direction;
                    e.velocity = velocity;
                    this.swipe(this, e);
                }
                else if (dragEnd != null)
                {
                    // With no swipe listener, a fast release is reported as the end of a drag
                    // instead.
                    LegacyUIDragEndEvent e = new LegacyUIDragEndEvent();
                    e.pressPostion = prev.pressPosition;
                    e.position = prev.position;
                    this.dragEnd(this, e);
                }
            }
            else
            {
                if (!isHold)
                {
                    // Squared values avoid a square root. With the default 50 the limit is 2500,
                    // so a press-to-release offset of (30, 40) gives 2500, which is not less, and
                    // counts as a drag end rather than a tap.
                    if (_dragDistance * _dragDistance > Vector2.SqrMagnitude(prev.position - prev.pressPosition))
                    {
                        // A second short release inside the window fires doubleTap; _tapCount only
                        // rises when double tap is enabled, so this branch depends on that
                        // setting.
                        if (_tapCount > 0 && IsDoubleTapTimeWithin())
                        {
                            if (doubleTap != null)
                            {
                                // With one deferred tap, this reports tapCount 2 at the second
                                // tap's position.
                                int tapCount = _tapCount + 1;
                                LegacyUITapEvent e = new LegacyUITapEvent();
                                e.position = prev.position;
                                e.tapCount = tapCount;
                                this.doubleTap(this, e);
                            }
                            _tapCount = 0;
                        }
                        else
                        {
                            // With double tap enabled, the tap is deferred: its position and time
                            // are stored, and Update reports it if no second tap arrives in time.
                            if (_doubleTapEnabled)
                            {
                                _prevTapPosition = prev.position;
                                _prevTapTime = nowTime;
                                _tapCount++;
                            } 
                            else if (tap != null)
                            {
                                // Without double tap, the tap is reported at once with a count of
                                // 1.
                                LegacyUITapEvent e = new LegacyUITapEvent();
                                e.position = prev.position;
                                e.tapCount = 1;
                                this.tap(this, e);
                            }
                        }
                    }
                    else
                    {
                        // A slow release farther than the drag distance ends a drag.
                        if (dragEnd != null)
                        {
                            LegacyUIDragEndEvent e = new LegacyUIDragEndEvent();
                            e.pressPostion = prev.pressPosition;
                            e.position = prev.position;
                            this.dragEnd(this, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MouseMove,TouchMoveイベントを処理
        /// </summary>
        public void ProcessMoveEvents(List<PointerEventData> events, List<PointerEventData> allEvents)
        {
            // The tracker is given every held pointer, not only those that moved this frame.
            _velocityTracker.ProcessMoveEvents(allEvents);

            // ピンチ、回転判定のためイベント数を確認
            if(allEvents.Count > 1)
            {
                // Only the first two held pointers are used; any further pointers are ignored in
                // manipulation.
                var e1 = allEvents[0];
                var e2 = allEvents[1];

                // The dot product of the frame deltas shows whether the pointers move together or
                // against each other; e.g. (2,0) and (-2,0) give -4, below the threshold, so the
                // distance changes, while (3,1) and (2,1) give 7 and the frame is a translation.
                var dot = Vector2.Dot(e1.delta, e2.delta);
                var distance = Vector2.Distance(e1.position, e2.position);

                if (dot > PinchThreshold)
                {
                    // Pinch-OutやPinch-In判定
                    _manipulatorEvent.delta.distance = 0;
                    // Component-wise maximum of the two deltas; e.g. (3,-2) and (5,-4) give
                    // (5,-2).
                    _manipulatorEvent.delta.translation = Vector2.Max(e1.delta, e2.delta);
                }
                else
                {
                    // Positive when the pointers spread apart; e.g. going from 100 to 104 pixels
                    // apart gives 4.
                    _manipulatorEvent.delta.distance = distance - _prevZoomDistance;
                    _manipulatorEvent.delta.translation = Vector2.zero;
                }

                var diff = e2.position - e1.position;
                var rotation = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                // The angle change is computed on every two-pointer frame, whichever branch ran
                // above.
                _manipulatorEvent.delta.rotation = rotation - _prevRotation;

                // The baselines advance every frame, so each update reports only this frame's
                // change.
                _prevZoomDistance = distance;
                _prevRotation = rotation;

                // _manipulatorEvent is one reused object, so a listener that keeps it will see its
                // values overwritten on the next frame.
                if (manipulatorUpdate != null)
                {
                    this.manipulatorUpdate(this, _manipulatorEvent);
                }
            }
            else
            {
                // One-pointer case. Deltas are averaged over this frame's queued moves, while the
                // press and current positions come from the last move; e.g. deltas (4,0) and (2,2)
                // give (3,1).
                Vector2 delta = new Vector2();
                Vector2 prev = new Vector2();
                Vector2 now = new Vector2();
                for (int i = 0, max = events.Count; i < max; ++i)
                {
                    delta += events[i].delta;
                    prev = events[i].pressPosition;
                    now = events[i].position;
                }
                delta /= events.Count;

                if (drag != null)
                {
                    LegacyUIDragEvent e = new LegacyUIDragEvent();
                    e.delta = delta;
                    e.pressPostion = prev;
                    e.position = now;
                    this.drag(this, e);
                }
            }
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// 連続してダブルタップとして判定出来る時間の範囲内か
        /// </summary>
        private bool IsDoubleTapTimeWithin()
        {
            // True while fewer than _doubleTapTime seconds have passed since the stored tap; e.g.
            // with 0.3 and a tap at 10.0, it is true at 10.2 and false at 10.3.
            return _doubleTapTime > Time.unscaledTime - _prevTapTime;
        }

        #endregion

        #region Callback Delegate

        /// <summary>
        /// Every callback gets the recognizer as sender; manipulatorStart carries no event data
        /// because the baselines are kept inside the recognizer.
        /// </summary>
        public delegate void TouchBeginCallback(LegacyUIGestureRecognizer sender, LegacyUITouchBeginEvent e);
        public delegate void TapCallback(LegacyUIGestureRecognizer sender, LegacyUITapEvent e);
        public delegate void SwipeCallback(LegacyUIGestureRecognizer sender, LegacyUISwipeEvent e);
        public delegate void DragCallback(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e);
        public delegate void DragEndCallback(LegacyUIGestureRecognizer sender, LegacyUIDragEndEvent e);
        public delegate void ManipulatorStartCallback(LegacyUIGestureRecognizer sender);
        public delegate void ManipulatorUpdateCallback(LegacyUIGestureRecognizer sender, LegacyUIManipulatorEvent e);

        #endregion
    }
}
