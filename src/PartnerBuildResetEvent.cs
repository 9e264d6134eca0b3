/*
 * Decodes a PartnerBuildReset reply: a success flag under code 0 and a build limit under code 1.
 * Read discards the event code, walks the parameter count and skips any other code. A missing flag
 * leaves Result false on a fresh instance.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerBuildResetEvent : EventPacketBase
    {
        public bool Result;

        public int BuildLimit;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerBuildReset;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.Result = reader.ReadBool ();
                    break;
                case 1:
                    this.BuildLimit = reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
