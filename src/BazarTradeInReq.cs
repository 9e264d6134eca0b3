/*
 * Serializes a trade-in of some quantity of one item: code 1 carries the unique item ID as a long
 * and code 2 carries the count as an int.
 */
namespace Briletro
{
	public class BazarTradeInReq : RequestPacketBase
	{
		public long uniqueItemId;
		public int itemNum;

		public BazarTradeInReq(long uniqueID, int num)
		{
			uniqueItemId = uniqueID;
			itemNum = num;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarTradeIn;
		}


		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(1);
			writer.WriteLong(uniqueItemId);
			writer.WriteParameterCode(2);
			writer.WriteInt(itemNum);

		}
	}
}
