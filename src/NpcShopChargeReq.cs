/*
 * Sends an NpcShopCharge request carrying the shop id from the constructor as a single int
 * parameter under code 0.
 */
namespace Briletro
{
	public class NpcShopChargeReq : RequestPacketBase
	{
		public NpcShopChargeReq(int shopID)
		{
			this.ShopID = shopID;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.NpcShopCharge;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.ShopID);
		}
		public int ShopID;
	}
}
