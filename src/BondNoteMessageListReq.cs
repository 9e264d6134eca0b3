/*
 * Requests notice-board messages, sending NoticeBoardID as an int under parameter code 1.
 */
using Briletro;


namespace Briletro
{
    public class BondNoteMessageListReq : RequestPacketBase
    {
        public int NoticeBoardID;

        /// <summary>
        /// The constructor sets nothing, so NoticeBoardID stays 0 unless the caller assigns it
        /// before Write.
        /// </summary>
        public BondNoteMessageListReq()
        {

        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondNoteMessageList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);


            writer.WriteParameterCode(1); writer.WriteInt(NoticeBoardID);
        }
    }
}
