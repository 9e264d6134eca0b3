/*
 * Decodes a party notification: party id, player id, player name and a PartyNotifyType. Read
 * discards the event code, then reads the announced number of code-value pairs, filling codes 0 to
 * 3 and skipping others to keep the reader aligned.
 */
using System;
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartyInfoEvent : EventPacketBase
    {
        public int PartyId;

        public int PlayerId;

        public string PlayerName;

        public PartyNotifyType Type;

        public override EventCode GetEventCode ()
        {
            return EventCode.PartyInfo;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.PartyId = reader.ReadPackInt32 ();
                    break;
                case 1:
                    this.PlayerId = reader.ReadPackInt32 ();
                    break;
                case 2:
                    this.PlayerName = reader.ReadString ();
                    break;
                case 3:
                    // Type arrives as a packed integer cast to PartyNotifyType. PartyInviteEvent,
                    // PartyJoinEvent and PartyLeaveEvent instead read their PartyOperationResult
                    // as a single byte.
                    this.Type = (PartyNotifyType)reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
