/*
 * Asks for the trade-in prices of several items by sending the whole ID array as one parameter
 * under code 45.
 */
namespace Briletro
{
	public class BazarTradeInPriceReq : RequestPacketBase
	{
		public int[] ItemMstIds;	// 値段を確認したいアイテムのIDの配列。

		public BazarTradeInPriceReq(int[] Ids)
		{
			ItemMstIds = Ids;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarTradeInPrice;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(45);
			// ItemMstIds.Length is read here, so the array must be non-null; it is written from
			// index 0 to its end.
			writer.WriteIntArray(ItemMstIds, 0, ItemMstIds.Length);
		}
	}

}
