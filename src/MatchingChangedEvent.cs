/*
 * Decodes a matching update carrying maximum, current and minimum head counts, remaining time, an
 * assist flag and a host character id. Read discards the event code, reads the parameter count and
 * dispatches each code to one field. Unknown codes are skipped so later pairs stay aligned.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class MatchingChangedEvent : EventPacketBase
    {
        public int maxPeople;

        public int currentPeople;

        public int remainingTime;

        public int minPeople;

        public bool AssistOn;

        public int HostCharacterId;

        public override EventCode GetEventCode ()
        {
            return EventCode.MatchingChanged;
        }

        /// <summary>
        /// Codes 226 to 228 are the same ones MatchingStartEvent uses for these three fields.
        /// Fields that are not sent keep their prior values, which are zero or false on a fresh
        /// instance.
        /// </summary>
        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 226:
                    this.maxPeople = reader.ReadPackInt32 ();
                    break;
                case 227:
                    this.currentPeople = reader.ReadPackInt32 ();
                    break;
                case 228:
                    this.remainingTime = reader.ReadPackInt32 ();
                    break;
                case 1:
                    this.minPeople = reader.ReadPackInt32 ();
                    break;
                case 2:
                    this.AssistOn = reader.ReadBool ();
                    break;
                case 3:
                    this.HostCharacterId = reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
