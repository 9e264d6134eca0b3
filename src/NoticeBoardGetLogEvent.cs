/*
 * Decodes a notice board log as an array of NoticeBoardTextParameter packets. Read discards the
 * event code and, across the parameter count, reads the array under code 0 and skips any other
 * code. If code 0 never arrives, Texts keeps its prior value.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class NoticeBoardGetLogEvent : EventPacketBase
    {
        public NoticeBoardTextParameter[] Texts;

        public override EventCode GetEventCode ()
        {
            return EventCode.NoticeBoardGetLog;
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
                    this.Texts = reader.ReadParameterPacketArray<NoticeBoardTextParameter> ();
                }
            }
        }
    }
}
