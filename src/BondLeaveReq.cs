/*
 * Leaves a bond by writing the BondLeave request code, a parameter count of one, and BondID as an
 * int under code 0.
 */
namespace Briletro
{
    public class BondLeaveReq : RequestPacketBase
    {
        public int BondID;

        public BondLeaveReq(int bondID)
        {
            BondID = bondID;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondLeave;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);             writer.WriteInt(BondID);

        }
    }
}
