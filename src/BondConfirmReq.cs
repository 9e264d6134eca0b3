/*
 * Answers a bond invitation by sending BondID as an int under code 0 and the join-or-decline flag
 * as a bool under code 1.
 */
namespace Briletro
{
	public class BondConfirmReq : RequestPacketBase
	{
		public int BondID;
		public bool JoinFlag;/// TrueならJoin FalseならDecline
		public BondConfirmReq(int bondid, bool joinflag)
		{
			BondID = bondid;
			JoinFlag = joinflag;

		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondConfirm;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			// The count of two matches the two code-value pairs that follow.
			writer.WriteParameterCount(2);
			
			writer.WriteParameterCode(0);         writer.WriteInt(BondID);
			writer.WriteParameterCode(1);         writer.WriteBool(JoinFlag);
		}
	}


}
