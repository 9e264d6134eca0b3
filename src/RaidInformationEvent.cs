/*
 * Decodes raid information: a DateTimePacket limit, a field id, an HP value and a join count,
 * under codes 2 to 5. Read discards the event code, walks the announced parameter count and skips
 * any other code, including 0 and 1.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class RaidInformationEvent : EventPacketBase
    {
        public DateTimePacket LimitedAt;

        public int FieldId;

        public int HP;

        public int JoinCount;
        /// <summary>
        /// The reported member is spelled RaidInfomation in EventCode, so any reference to it must
        /// use that spelling.
        /// </summary>
        public override EventCode GetEventCode ()
        {
            return EventCode.RaidInfomation;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 2:
                    this.LimitedAt = reader.ReadParameterPacket<DateTimePacket> ();
                    break;
                case 3:
                    this.FieldId = reader.ReadPackInt32 ();
                    break;
                case 4:
                    this.HP = reader.ReadPackInt32 ();
                    break;
                case 5:
                    this.JoinCount = reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
