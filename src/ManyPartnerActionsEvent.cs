/*
 * Decodes an event holding an array of LastQandAParam packets. Read discards the event code, then
 * for each announced parameter stores the array when the code is 5 and skips anything else. A
 * repeated code 5 replaces the earlier array.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class ManyPartnerActionsEvent : EventPacketBase
    {
        public LastQandAParam[] manyAnswers;

        public override EventCode GetEventCode ()
        {
            return EventCode.ManyPartnerActions;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 5) {
                    reader.SkipParameter ();
                } else {
                    this.manyAnswers = reader.ReadParameterPacketArray<LastQandAParam> ();
                }
            }
        }
    }
}
