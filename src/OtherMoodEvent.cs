/*
 * Decodes an OtherMood event with a character id, a mood string, a bond name and a job id. Read
 * discards the event code, then dispatches each announced code-value pair to one field and skips
 * unrecognized codes.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class OtherMoodEvent : EventPacketBase
    {
        public int CharacterId;

        public string Mood;

        public string BondName;
        public int JobId;
        public override EventCode GetEventCode ()
        {
            return EventCode.OtherMood;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                // The character id comes under code 32 here, whereas LevelUpEvent and NpcPcEvent
                // read a character id under code 30.
                case 32:
                    this.CharacterId = reader.ReadPackInt32 ();
                    break;
                case 10:
                    this.Mood = reader.ReadString ();
                    break;
                case 2:
                    this.BondName = reader.ReadString ();
                    break;
                case 3:
                    this.JobId = reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
