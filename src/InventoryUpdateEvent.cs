/*
 * Parses an inventory update: a result byte, the trade type and id, and three trade parameter
 * groups for items gained, lost and changed. Unlike the other inventory events here, its parameter
 * codes come from the ParameterCode enum instead of bare numbers.
 */
namespace Briletro
{
	/// <summary>
	/// インベントリ更新通知。トレードの結果コードと、入手・消失・変化したアイテムと通貨
	/// </summary>
	public class InventoryUpdateEvent : EventPacketBase
	{
		// Older screens compare the result against RESPONSE_CODE.NO_ERROR.
		public static class RESPONSE_CODE
		{
			/// <summary>
			/// An alias for Success, so comparing responseCode with NO_ERROR is the same as
			/// comparing it with InventoryUpdateResponseCode.Success.
			/// </summary>
			public const InventoryUpdateResponseCode NO_ERROR = InventoryUpdateResponseCode.Success;
		}

		public InventoryUpdateResponseCode responseCode;
		public TradeType tradeType;
		public int tradeId;
		/// <summary>
		/// The three groups start as empty objects, so a packet without one of them leaves an empty
		/// group instead of null.
		/// </summary>
		public TradePacketParameter inventoryGet = new TradePacketParameter();
		public TradePacketParameter inventoryLose = new TradePacketParameter();
		public TradePacketParameter inventoryChange = new TradePacketParameter();

		public override EventCode GetEventCode()
		{
			return EventCode.InventoryUpdate;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
				// The result is read as one byte, unlike the packed integers used for the trade
				// type and id.
				case (byte)ParameterCode.Result:			responseCode = (InventoryUpdateResponseCode)reader.ReadByte();				break;
				case (byte)ParameterCode.TradeType:			tradeType = (TradeType)reader.ReadPackInt32();							break;
				case (byte)ParameterCode.TradeId:			tradeId = reader.ReadPackInt32();										break;
				case (byte)ParameterCode.InventoryGet:		inventoryGet = reader.ReadParameterPacket<TradePacketParameter>();		break;
				case (byte)ParameterCode.InventoryLose:		inventoryLose = reader.ReadParameterPacket<TradePacketParameter>();		break;
				case (byte)ParameterCode.InventoryChange:	inventoryChange = reader.ReadParameterPacket<TradePacketParameter>();	break;
				default:									reader.SkipParameter();													break;
				}
			}
		}
	}
}
