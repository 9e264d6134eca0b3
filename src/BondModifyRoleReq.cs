/*
 * Changes a member's role in a bond, sending BondID under code 0 and TargetID under code 1 as
 * ints.
 */
namespace Briletro
{
    public class BondModifyRoleReq : RequestPacketBase
    {
        public int BondID;
        public int TargetID;
        /// <summary>
        /// The constructor takes the target first but Write sends the bond ID first, so pass
        /// arguments by this signature, not by wire order.
        /// </summary>
        public BondModifyRoleReq(int targetID, int bondID)
        {
            TargetID = targetID;
            BondID = bondID;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondModifyRole;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);             writer.WriteInt(BondID);
			writer.WriteParameterCode(1);             writer.WriteInt(TargetID);
        }
    }
}
