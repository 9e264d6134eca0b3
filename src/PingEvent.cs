/*
 * Decodes a ping event with no payload: Read discards the event code and skips every announced
 * parameter, leaving the reader past the whole event.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PingEvent : EventPacketBase
    {
        public override EventCode GetEventCode ()
        {
            return EventCode.Ping;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                reader.SkipParameter ();
            }
        }
    }
}
