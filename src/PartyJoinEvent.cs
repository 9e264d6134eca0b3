/*
 * Decodes a party join reply: a PartyOperationResult byte under code 0 and the inviting player's
 * name under code 1. Read discards the event code, walks the parameter count and skips other
 * codes. InvitePlayerName stays null on a fresh instance if code 1 is absent.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartyJoinEvent : EventPacketBase
    {
        public PartyOperationResult Result;

        public string InvitePlayerName;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartyJoin;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.Result = (PartyOperationResult)reader.ReadByte ();
                    break;
                case 1:
                    this.InvitePlayerName = reader.ReadString ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
