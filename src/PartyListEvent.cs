/*
 * Decodes the party roster: an array of PartyMemberParameter packets under code 0 and a byte
 * MemberMaxNum under code 1. Read discards the event code, loops over the announced count and
 * skips other codes.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartyListEvent : EventPacketBase
    {
        public PartyMemberParameter[] PartyMembers;

        public byte MemberMaxNum;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartyList;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.PartyMembers = reader.ReadParameterPacketArray<PartyMemberParameter> ();
                    break;
                case 1:
                    // The limit is a single unsigned byte, so its range is 0 to 255.
                    this.MemberMaxNum = reader.ReadByte ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
