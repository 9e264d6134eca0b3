/*
 * Sends a PartnerActionsBigData request with two constructor values: tallyId as an int under code
 * 105 and the isFirstAnswer flag as a bool under code 106.
 */
namespace Briletro
{
    public class PartnerActionsBigDataReq : RequestPacketBase
    {
        public int tallyId;
        public bool isFirstAnswer;

        public PartnerActionsBigDataReq(int tallyId, bool isFirstAnswer)
        {
            this.tallyId = tallyId;
            this.isFirstAnswer = isFirstAnswer;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.PartnerActionsBigData;
        }

        public override void Write(NetworkWriter writer)
        {
            // request code
            writer.WriteRequestCode(GetRequestCode());

            // parameter count
            writer.WriteParameterCount(2);

            // The parameter count written above must stay equal to the number of code-value pairs
            // that follow, which is two here.
            writer.WriteParameterCode(105);
            writer.WriteInt(tallyId);

            writer.WriteParameterCode(106);
            writer.WriteBool(isFirstAnswer);
        }
    }
}
