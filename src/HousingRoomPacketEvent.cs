/*
 * Defines the event data, listener interface and callback type for received housing room packets.
 * EventArgs wraps one EventPacketBase and always sets its type to Receive. Both OnPacketReceive
 * and OnPacketReceiveClbk take a sender plus those arguments.
 */
using UnityEngine;
using System;

namespace Briletro {
    public class HousingRoomPacketEvent {

        // ----------------------------------------------

        public class EventArgs {
            public enum Type {
                None,
                Receive,
            }

            public readonly HousingRoomPacketEvent.EventArgs.Type EventType;
            public readonly EventPacketBase Packet;

            public EventArgs(EventPacketBase packet) {
                EventType = HousingRoomPacketEvent.EventArgs.Type.Receive;
                Packet = packet;
            }
        }

        public interface IEventListener {
            bool OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs args);
        }

        public delegate void OnPacketReceiveClbk(object sender, HousingRoomPacketEvent.EventArgs args);
    }
}
