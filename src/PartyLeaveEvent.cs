/*
 * Decodes a party leave result, one PartyOperationResult byte under code 0, using the same layout
 * as PartyInviteEvent. Read discards the event code and skips every other parameter, leaving
 * Result unchanged if code 0 never arrives.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartyLeaveEvent : EventPacketBase
    {
        public PartyOperationResult Result;

        public override EventCode GetEventCode ()
        {
            return EventCode.PartyLeave;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 0) {
                    reader.SkipParameter ();
                } else {
                    this.Result = (PartyOperationResult)reader.ReadByte ();
                }
            }
        }
    }
}
