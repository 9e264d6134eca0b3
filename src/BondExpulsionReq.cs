/*
 * Expels a member from a bond, sending TargetID under code 0 and BondID under code 1, both as
 * ints.
 */
namespace Briletro
{
    public class BondExpulsionReq : RequestPacketBase
    {
        public int TargetID;
        public int BondID;
        /// <summary>
        /// Arguments come in the same target-then-bond order as the parameter codes written.
        /// </summary>
        public BondExpulsionReq(int targetID, int bondID)
        {
            TargetID = targetID;
            BondID = bondID;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondExpulsion;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);       writer.WriteInt(TargetID);
			writer.WriteParameterCode(1);       writer.WriteInt(BondID);

        }
    }


}
