/*
 * Decodes a raid list count, one packed integer under parameter code 0, and reports
 * EventCode.RaidListCountReq. Read discards the event code and skips every other parameter, so
 * ListCount keeps its prior value if code 0 is absent.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class RaidListCountEvent : EventPacketBase
    {
        public int ListCount;

        public override EventCode GetEventCode ()
        {
            return EventCode.RaidListCountReq;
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
                    this.ListCount = reader.ReadPackInt32 ();
                }
            }
        }
    }
}
