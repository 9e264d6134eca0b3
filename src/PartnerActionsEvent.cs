/*
 * Decodes a PartnerActions event: an action id, an array of QandAParam answers, a next sequence id
 * and a DateTimePacket time. Read discards the event code, then reads the announced number of
 * code-value pairs, one field for each code from 1 to 4, and skips the rest.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerActionsEvent : EventPacketBase
    {
        public int partnerActionId;

        public QandAParam[] answers;

        public ushort nextSequenceId;
        public DateTimePacket lastTime;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerActions;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 1:
                    this.partnerActionId = reader.ReadPackInt32 ();
                    break;
                case 2:
                    this.answers = reader.ReadParameterPacketArray<QandAParam> ();
                    break;
                case 3:
                    // The sequence id is read as an unsigned 16-bit value, unlike the packed
                    // integers around it, so it ranges from 0 to 65535.
                    this.nextSequenceId = reader.ReadUShort ();
                    break;
                case 4:
                    this.lastTime = reader.ReadParameterPacket<DateTimePacket> ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
