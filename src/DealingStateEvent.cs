/*
 * Decodes a trade state update keyed by codes 1 to 6. It holds the trade and partner IDs, the
 * state, the offers from the player and from the partner as nested trade packets, and a cancel
 * response.
 */
namespace Briletro
{
	public class DealingStateEvent : EventPacketBase
	{
		public DealingStateEvent()
		{

		}

		public override EventCode GetEventCode()
		{
			return EventCode.DealingState;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 1:
						this.DealingId = reader.ReadPackInt32();
						break;
					case 2:
						this.PartnerId = reader.ReadPackInt32();
						break;
					case 3:
						// dealingState at code 3 is a packed integer, but CancelResponse at code 6
						// is a single byte. Each must keep the width the sender writes, or the
						// reads that follow go out of step.
						this.dealingState = (DealingState)reader.ReadPackInt32();
						break;
					case 4:
						this.itemListFromPlayer = reader.ReadParameterPacket<TradePacketParameter>();
						break;
					case 5:
						this.itemListFromPartner = reader.ReadParameterPacket<TradePacketParameter>();
						break;
					case 6:
						this.CancelResponse = (DealingCancelResponse)reader.ReadByte();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int DealingId;
		public int PartnerId;
		public DealingState dealingState;
		public TradePacketParameter itemListFromPlayer;
		public TradePacketParameter itemListFromPartner;
		public DealingCancelResponse CancelResponse;
	}
}
