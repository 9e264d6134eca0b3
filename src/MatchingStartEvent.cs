/*
 * Decodes the start of matching: a MatchingType plus the head-count, remaining-time, assist and
 * host fields that MatchingChangedEvent carries, under the same parameter codes. Read discards the
 * event code, then reads a count and that many code-value pairs, storing seven known codes and
 * skipping the rest.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class MatchingStartEvent : EventPacketBase
    {
        public MatchingType type;

        public int maxPeople;

        public int currentPeople;

        public int remainingTime;

        public int minPeople;

        public bool AssistOn;

        public int HostCharacterId;

        public override EventCode GetEventCode ()
        {
            return EventCode.MatchingStart;
        }

        /// <summary>
        /// A missing parameter leaves its field at the value it had. A second occurrence of a code
        /// overwrites the first.
        /// </summary>
        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                // Code 208 is read as an integer and cast to MatchingType without a range check.
                case 208:
                    this.type = (MatchingType)reader.ReadPackInt32 ();
                    break;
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
