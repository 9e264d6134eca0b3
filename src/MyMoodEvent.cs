/*
 * Decodes an event carrying one message string. For each announced parameter, Read stores the
 * string under code 10 and skips all others. Message stays null on a fresh instance if code 10 is
 * absent.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class MyMoodEvent : EventPacketBase
    {
        public string Message;

        public override EventCode GetEventCode ()
        {
            return EventCode.MyMood;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 10) {
                    reader.SkipParameter ();
                } else {
                    this.Message = reader.ReadString ();
                }
            }
        }
    }
}
