/*
 * Decodes a raid ranking reply: a RequestSuccess byte under code 1 and an array of
 * RaidRankingParameter packets under code 26. Read discards the event code, loops over the
 * announced count and skips other codes.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class RaidRankingEvent : EventPacketBase
    {
        /// <summary>
        /// Success is 0 and NotFound is 1. A fresh instance that never receives code 1 reads as
        /// Success even if RaidList is still null.
        /// </summary>
        public enum RequestSuccess : byte
        {
            Success = 0,
            NotFound
        }

        public RaidRankingEvent.RequestSuccess Response;

        public RaidRankingParameter[] RaidList;
        public override EventCode GetEventCode ()
        {
            return EventCode.RaidRankingReq;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 1:
                    this.Response = (RaidRankingEvent.RequestSuccess)reader.ReadByte ();
                    break;
                case 26:
                    this.RaidList = reader.ReadParameterPacketArray<RaidRankingParameter> ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
