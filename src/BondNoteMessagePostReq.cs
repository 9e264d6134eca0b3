/*
 * Posts a message to a bond's notice board, sending bondId as an int under code 1 and Text as a
 * string under code 2.
 */
namespace Briletro
{
    public class BondNoteMessagePostReq : RequestPacketBase
    {
        public int bondId;
        public string Text;     //発言

        /// <summary>
        /// Both fields are assigned after construction; until then bondId is 0 and Text is null.
        /// </summary>
        public BondNoteMessagePostReq()
        {
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondNoteMessagePost;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());

            writer.WriteParameterCount(2);
            writer.WriteParameterCode(1); writer.WriteInt(bondId);
            writer.WriteParameterCode(2); writer.WriteString(Text);
        }
    }
}
