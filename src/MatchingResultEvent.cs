/*
 * Decodes a matching result holding a single MatchingResponseCode. Read discards the event code
 * and loops over the parameter count, reading code 229 as an integer cast to the enum and skipping
 * every other code.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class MatchingResultEvent : EventPacketBase
    {
        public MatchingResponseCode result;

        public override EventCode GetEventCode ()
        {
            return EventCode.MatchingResult;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 229) {
                    reader.SkipParameter ();
                } else {
                    this.result = (MatchingResponseCode)reader.ReadPackInt32 ();
                }
            }
        }
    }
}
