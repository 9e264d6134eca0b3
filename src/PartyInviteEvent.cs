/*
 * Decodes a party invite result as a PartyOperationResult read from one byte under code 0. Read
 * discards the event code and skips every other parameter in the announced count. With no code 0,
 * Result keeps its prior value.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartyInviteEvent : EventPacketBase
    {
        public PartyOperationResult Result;

        public override EventCode GetEventCode ()
        {
            return EventCode.PartyInvite;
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
