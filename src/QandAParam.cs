/*
 * Pairs a question ID with a one-byte answer. Read takes the two values under codes 101 and 102 in
 * any order, and Write emits both under those codes.
 */
namespace Briletro
{
    public class QandAParam : ParameterPacketBase
    {
        public ushort questionId;

        public byte answer;
        

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                        case 101:
                        // questionId is an unsigned 16-bit value, so IDs range from 0 to 65535.
                        this.questionId = reader.ReadUShort();
                        break;
                        case 102:
                        // The answer is a raw byte in 0–255. Nothing here checks for a valid range
                        // of answers.
                        this.answer = reader.ReadByte();
                        break;
                        default:
                        reader.SkipParameter();
                        break;
                }
            }
        }
        
        public override void Write(NetworkWriter writer)
        {
            // Unlike the other packets in this group, QandAParam declares no constructor, so both
            // fields start at 0 until Read or the caller sets them.
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(101);
            writer.WriteUShort(this.questionId);
            writer.WriteParameterCode(102);
            writer.WriteByte(this.answer);
        }
    }
}
