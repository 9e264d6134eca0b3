/*
 * Decodes the outcome of a quest operation: a QuestCategory, a quest id, a QuestOperation code, an
 * OperationResult and a WayPassage byte array. Read discards the event code, then dispatches each
 * announced parameter by its code, skipping any code not listed.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class QuestOperationEvent : EventPacketBase
    {
        public QuestCategory Category;

        public int QuestId;

        public QuestOperation OpCode;

        public OperationResult Result;

        public byte[] WayPassage;
        public override EventCode GetEventCode ()
        {
            return EventCode.QuestOperation;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                // Codes 1, 4 and 5 are single bytes cast to enums without range checks. Code 2 is
                // a packed integer and code 10 a byte array. Code 3 has no case and falls through
                // to SkipParameter.
                switch (code) {
                case 1:
                    this.Category = (QuestCategory)reader.ReadByte ();
                    break;
                case 2:
                    this.QuestId = reader.ReadPackInt32 ();
                    break;
                case 4:
                    this.OpCode = (QuestOperation)reader.ReadByte ();
                    break;
                case 5:
                    this.Result = (OperationResult)reader.ReadByte ();
                    break;
                case 10:
                    this.WayPassage = reader.ReadByteArray ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
