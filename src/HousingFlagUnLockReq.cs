/*
 * Sends a HousingFlagUnLock request carrying UnLockMstId as its single int parameter under code 0;
 * the caller sets the field after construction.
 */
namespace Briletro
{
	public class HousingFlagUnLockReq : RequestPacketBase
	{
		public HousingFlagUnLockReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingFlagUnLock;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.UnLockMstId);
		}
		public int UnLockMstId;
	}
}
