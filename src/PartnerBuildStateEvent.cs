/*
 * Decodes partner build state: a limit break value, a build limit, a CharacterStatusBasePacket, a
 * maximum limit break count and a build count. Read discards the event code, assigns codes 0 to 4
 * to those fields in whatever order they arrive and skips other codes.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerBuildStateEvent : EventPacketBase
    {
        public int limitBreak;

        public int buildLimit;

        public CharacterStatusBasePacket buildState;

        public int maxLimitBreakCnt;
        public int buildCount;
        /// <summary>
        /// This class reports EventCode.PartnerBuildUpValue rather than a code named after the
        /// class.
        /// </summary>
        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerBuildUpValue;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.limitBreak = reader.ReadPackInt32 ();
                    break;
                case 1:
                    this.buildLimit = reader.ReadPackInt32 ();
                    break;
                case 2:
                    // buildState is read as the same packet type that LevelUpEvent reads for
                    // afterBaseStatus.
                    this.buildState = reader.ReadParameterPacket<CharacterStatusBasePacket> ();
                    break;
                case 3:
                    this.maxLimitBreakCnt = reader.ReadPackInt32 ();
                    break;
                case 4:
                    this.buildCount = reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
