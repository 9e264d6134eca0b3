/*
 * A UI view that receives pointer down, up and drag calls from the event system and passes each
 * one, in list order, to every attached gesture recognizer. Its own per-frame Update then drives
 * all of them. Recognizers only queue events when called, so gesture callbacks run during this
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// ジェスチャイベントを検出するためのビュー
    /// </summary>
    public class LegacyUIGestureView : LegacyUIView, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// Gestureリスト
        /// </summary>
        private List<LegacyUIGestureRecognizer> _gestures = new List<LegacyUIGestureRecognizer>();

        /// <summary>
        /// GestureRecognizerを追加
        /// </summary>
        public void AddGestureRecognizer(LegacyUIGestureRecognizer gesture)
        {
            this._gestures.Add(gesture);
            // Gives the recognizer a back-reference to this view; RemoveGestureRecognizer sets it
            // back to null.
            gesture.SetView(this);
        }

        /// <summary>
        /// GestureRecognizerを削除
        /// </summary>
        public void RemoveGestureRecognizer(LegacyUIGestureRecognizer gesture)
        {
            this._gestures.Remove(gesture);
            gesture.SetView(null);
        }

        private void Update()
        {
            for (int i = 0, max = this._gestures.Count; i < max; ++i)
            {
                this._gestures[i].Update();
            }
        }

        /// <summary>
        /// MouseDown,TouchBeginイベント
        /// </summary>
        public void OnPointerDown(PointerEventData e)
        {
            for (int i = 0, max = this._gestures.Count; i < max; ++i)
            {
                this._gestures[i].ProcessDownEvent(e);
            }
        }

        /// <summary>
        /// MouseUp,TouchEndイベント
        /// </summary>
        public void OnPointerUp(PointerEventData e)
        {
            for (int i = 0, max = this._gestures.Count; i < max; ++i)
            {
                this._gestures[i].ProcessUpEvent(e);
            }
        }

        /// <summary>
        /// Drag calls are the only moves forwarded, so recognizers see movement only while the
        /// event system reports a drag.
        /// </summary>
        public void OnDrag(PointerEventData e)
        {
            for (int i = 0, max = this._gestures.Count; i < max; ++i)
            {
                this._gestures[i].ProcessMoveEvent(e);
            }
        }
    }
}
