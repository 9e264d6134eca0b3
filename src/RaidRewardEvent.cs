/*
 * Decodes a raid reward reply as a single RequestSuccess byte under parameter code 1. Read
 * discards the event code and skips every other parameter in the announced count.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class RaidRewardEvent : EventPacketBase
    {
        /// <summary>
        /// The values are Success 0, NotFound 1 and InvalidStatus 2. A fresh instance that never
        /// receives code 1 reads as Success.
        /// </summary>
        public enum RequestSuccess : byte
        {
            Success = 0,
            NotFound,
            InvalidStatus
        }

        public RaidRewardEvent.RequestSuccess Response;
        public override EventCode GetEventCode ()
        {
            return EventCode.RaidRewardReq;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 1) {
                    reader.SkipParameter ();
                } else {
                    this.Response = (RaidRewardEvent.RequestSuccess)reader.ReadByte ();
                }
            }
        }
    }
}
