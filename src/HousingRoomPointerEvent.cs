/*
 * Carries pointer-up events from the housing room UI to listeners or callbacks. The EventArgs
 * constructor that is called sets the event kind. Passing a WindowButtonId records a window-button
 * release. Passing any other object records an item release, with that object kept in Param.
 */
using UnityEngine;
using System;

namespace Briletro {
    public class HousingRoomPointerEvent {
        public enum WindowButtonId {
            Ok,

            /// <summary>
            /// Max comes after Ok, so its value is 1, the number of buttons listed before it.
            /// </summary>
            Max,
        }

        // ----------------------------------------------

        public class EventArgs {
            public enum Type {
                None,
                PointerUpWinButton,
                PointerUpItem,
            }

            public readonly HousingRoomPointerEvent.EventArgs.Type EventType;
            public readonly HousingRoomPointerEvent.WindowButtonId Button;
            public readonly object Param;

            public EventArgs(HousingRoomPointerEvent.WindowButtonId button) {
                EventType = HousingRoomPointerEvent.EventArgs.Type.PointerUpWinButton;
                Button = button;
            }

            /// <summary>
            /// Button keeps its default, Ok, here, and Param stays null for button events, so
            /// readers must check EventType before trusting either field.
            /// </summary>
            public EventArgs(object param) {
                EventType = HousingRoomPointerEvent.EventArgs.Type.PointerUpItem;
                Param = param;
            }
        }

        public interface IEventListener {
            bool OnPointerUp(object sender, HousingRoomPointerEvent.EventArgs args);
        }

        public delegate void OnPointerUpCallBack(object sender, HousingRoomPointerEvent.EventArgs args);
    }
}
