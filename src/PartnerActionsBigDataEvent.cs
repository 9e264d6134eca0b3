/*
 * Decodes a PartnerActionsBigData event: a tally id, a first-answer flag, an array of
 * PartnerActionsBigDataParam packets and a raw answer byte array. Read discards the event code,
 * maps codes 102 and 104 to 106 onto those fields and skips any other code.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerActionsBigDataEvent : EventPacketBase
    {
        public int tallyId;

        public bool isFirstAnswer;

        public PartnerActionsBigDataParam[] oneOfBigData;


        public byte[] answers;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerActionsBigData;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 105:
                    this.tallyId = reader.ReadPackInt32 ();
                    break;
                case 106:
                    this.isFirstAnswer = reader.ReadBool ();
                    break;
                case 104:
                    this.oneOfBigData = reader.ReadParameterPacketArray<PartnerActionsBigDataParam> ();
                    break;
                case 102:
                    // The answer bytes are stored as read, with no parsing here. answers stays
                    // null on a fresh instance if code 102 is absent.
                    this.answers = reader.ReadByteArray ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
