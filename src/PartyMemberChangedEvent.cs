/*
 * Decodes a changed party member list as an int array under parameter code 217. For each announced
 * parameter, Read reads the array on code 217 and skips any other code. Without that code,
 * partyMembers stays as it was.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartyMemberChangedEvent : EventPacketBase
    {
        public int[] partyMembers;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartyMemberChanged;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 217) {
                    reader.SkipParameter ();
                } else {
                    this.partyMembers = reader.ReadIntArray ();
                }
            }
        }
    }
}
