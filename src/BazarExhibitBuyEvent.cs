/*
 * Reads the reply to buying a bazaar exhibit: a result code and the trade to display. The result
 * enum names the outcomes of a purchase, with Success as 0.
 */
namespace Briletro
{
	public class BazarExhibitBuyEvent : EventPacketBase
	{
		public enum BazarResultCode
		{
			Success,
			BagIsFull,
			AlreadyBought,
			Expiration,
			NoExhibit,
			NotEnoughMoney,
		}

		public BazarResultCode result;
		public TradeDisplayPacketParameter TradeDisplay;

		public BazarExhibitBuyEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarExhibitBuy;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				// A packed int above NotEnoughMoney, which is 5, is kept as an unnamed enum value.
				case 0: result = (BazarExhibitBuyEvent.BazarResultCode)reader.ReadPackInt32(); break;
				case 1: TradeDisplay = reader.ReadParameterPacket<TradeDisplayPacketParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
