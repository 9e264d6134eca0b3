/*
 * Decodes an NpcPc event: a byte index, a character id, a name, an EntrantAvatarType and a
 * HumanAvatarPacket. Read discards the event code and reads the announced count of code-value
 * pairs, storing five known codes and skipping others so the stream stays aligned.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class NpcPcEvent : EventPacketBase
    {
        public byte NpcIndex;

        public int CharacterId;

        public string Name;

        public EntrantAvatarType avatarType;

        public HumanAvatarPacket humanAvatar;

        public override EventCode GetEventCode ()
        {
            return EventCode.NpcPc;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 1:
                    this.NpcIndex = reader.ReadByte ();
                    break;
                case 30:
                    this.CharacterId = reader.ReadPackInt32 ();
                    break;
                case 91:
                    this.Name = reader.ReadString ();
                    break;
                case 92:
                    // The avatar type is cast from one byte without a check. humanAvatar is filled
                    // only when code 154 is present and otherwise stays null on a fresh instance.
                    this.avatarType = (EntrantAvatarType)reader.ReadByte ();
                    break;
                case 154:
                    this.humanAvatar = reader.ReadParameterPacket<HumanAvatarPacket> ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
