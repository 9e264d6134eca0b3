/*
 * Decodes a raid announcement holding one 64-bit RaidId, read with ReadLong under parameter code
 * 0. Read discards the event code, iterates the announced parameter count and skips every other
 * code. RaidId stays zero on a fresh instance when that code is absent.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class RaidAnnounceEvent : EventPacketBase
    {
        public long RaidId;
        public override EventCode GetEventCode ()
        {
            return EventCode.RaidAnnounceEvent;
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
                    this.RaidId = reader.ReadLong ();
                }
            }
        }
    }
}
