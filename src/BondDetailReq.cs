/*
 * Requests the details of one bond by writing the BondDetail request code, a count of one and
 * BondID as an int under code 0.
 */
namespace Briletro
{
    public class BondDetailReq : RequestPacketBase
    {
        public int BondID;
        public BondDetailReq(int bondid)
        {
            BondID = bondid;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondDetail;
        }

        public override void Write(NetworkWriter writer)
        {
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);             writer.WriteInt(BondID);

            
        }
    }


}
