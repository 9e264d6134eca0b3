/*
 * Decodes a trade reply made of a response code, a trade type, trade and sub ids, and what the
 * trade gives and takes as nested TradePacketParameter packets. Read assigns codes 1, 71, 70, 76,
 * 72 and 73 in any order and skips unknown codes.
 */
namespace Briletro
{
	public class TradeEvent : EventPacketBase
	{
		public TradeEventResponseCode responseCode;

		public TradeType tradeType;

		public int tradeId;

		public int tradeSubId;

		public TradePacketParameter tradeGet;

		public TradePacketParameter tradeLose;

		public override EventCode GetEventCode()
		{
			return EventCode.Trade;
		}

		public TradeEvent()
		{
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 1:
					{
						responseCode = (TradeEventResponseCode)reader.ReadByte();
						break;
					}
					case 71:
					{
						tradeType = (TradeType)reader.ReadPackInt32();
						break;
					}
					case 70:
					{
						tradeId = reader.ReadPackInt32();
						break;
					}
					case 76:
					{
						tradeSubId = reader.ReadPackInt32();
						break;
					}
					case 72:
					{
						// Codes 72 and 73 are the same ones RecipeEvent uses for its
						// TradePacketParameter fields.
						tradeGet = reader.ReadParameterPacket<TradePacketParameter>();
						break;
					}
					case 73:
					{
						tradeLose = reader.ReadParameterPacket<TradePacketParameter>();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}
	}
}
