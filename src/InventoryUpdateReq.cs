/*
 * Sends an InventoryUpdate request with five parameters from the constructor: trade type, trade
 * id, sub id and count as ints, then the item's unique id as a long.
 */
namespace Briletro
{
	public class InventoryUpdateReq : RequestPacketBase
	{
		public InventoryUpdateReq(TradeType tradeType, int tradeId, int tradeSubId, int tradeNum, long itemUniqueId)
		{
			this.tradeType = tradeType;
			this.tradeId = tradeId;
			this.tradeSubId = tradeSubId;
			this.tradeNum = tradeNum;
			this.itemUniqueId = itemUniqueId;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.InventoryUpdate;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(5);
			// The parameter codes are 71, 70, 76, 77 and 44, not a run starting at 0, and they are
			// written in this order. The trade type enum is widened to an int.
			writer.WriteParameterCode(71);
			writer.WriteInt((int)this.tradeType);
			writer.WriteParameterCode(70);
			writer.WriteInt(this.tradeId);
			writer.WriteParameterCode(76);
			writer.WriteInt(this.tradeSubId);
			writer.WriteParameterCode(77);
			writer.WriteInt(this.tradeNum);
			writer.WriteParameterCode(44);
			writer.WriteLong(this.itemUniqueId);
		}
		public TradeType tradeType;

		public int tradeId;

		public int tradeSubId;

		public int tradeNum;

		public long itemUniqueId;
	}
}
