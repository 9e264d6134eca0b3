/*
 * Decodes a logout event that carries no fields: Read discards the event code and skips every
 * parameter, so the reader ends past the whole event.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class LogoutEvent : EventPacketBase
    {
        public override EventCode GetEventCode ()
        {
            return EventCode.Logout;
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
