/*
 * Turns mouse input into drag and manipulator callbacks and must be polled once per frame through
 * Update. For buttons 0 to 2 it records the position on press and, while held, the movement since
 * the last frame; button 1 feeds the drag callback, button 2 fills a translation event, and a
 * non-zero wheel delta fills a distance event. At most one manipulator callback fires per Update,
 * carrying a single event object reused across calls.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIMouseGestureRecognizer
    {
        public delegate void DragCallback(LegacyUIMouseGestureRecognizer sender, Vector2 delta);

        public delegate void ManipulatorUpdateCallback(LegacyUIMouseGestureRecognizer sender, LegacyUIManipulatorEvent e);

        public DragCallback drag;

        public ManipulatorUpdateCallback manipulatorUpdate;

        /// <summary>
        /// Last position per button, indexed 0 to 2; its length sets how many buttons Update polls,
        /// and button 0 is tracked but triggers nothing.
        /// </summary>
        Vector3[] _prevMousePosition = new Vector3[3];

        LegacyUIManipulatorEvent _manipulatorEvent = new LegacyUIManipulatorEvent();

        bool _enabled = true;

        public LegacyUIMouseGestureRecognizer()
        {
        }

        public void Update()
        {
            if (_enabled == false)
                return;

            bool flag = false;

            for (int button = 0; button < _prevMousePosition.Length; ++button)
            {
                if (InputManager.GetMouseButtonDown(button) == true)
                {
                    _prevMousePosition[button] = InputManager.GetMousePosition();
                }
                else if (InputManager.GetMouseButtonHold(button) == true)
                {
                    var cur = InputManager.GetMousePosition();
                    var delta = cur - _prevMousePosition[button];
                    _prevMousePosition[button] = cur;

                    if (button == 1)
                    {
                        if (drag != null)
                            drag(this, (Vector2)delta);
                    }
                    else if (button == 2)
                    {
                        _manipulatorEvent.delta.distance = 0f;
                        _manipulatorEvent.delta.translation = (Vector2)delta;
                        flag = true;
                    }
                }
            }

            // Checked after the buttons, so a frame with both a middle-button drag and wheel
            // movement sends only the wheel distance.
            float wheelDelta = InputManager.GetMouseDeltaWheel();
            if (wheelDelta != 0f)
            {
                _manipulatorEvent.delta.distance = wheelDelta;
                _manipulatorEvent.delta.translation = Vector2.zero;
                flag = true;
            }

            if (flag == true && manipulatorUpdate != null)
                manipulatorUpdate(this, _manipulatorEvent);
        }


        public void SetEnabled(bool b)
        {
            _enabled = b;
        }

        public bool IsEnabled()
        {
            return _enabled;
        }
    }
}
