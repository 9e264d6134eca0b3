/*
 * Requests contribution information for one bond; the constructor's argument becomes bondID, which
 * Write sends as an int under parameter code 0 after a count of one.
 */
namespace Briletro
{
    public class BondContributionInfoReq : RequestPacketBase
    {
        public int bondID;

        public BondContributionInfoReq(int _id)
        {
            bondID = _id;       
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondContributionInfo;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0);     writer.WriteInt(bondID);
        }
    }
}
