/*
 * Reads the reply to collecting bazaar sale proceeds: a result code under key 0 and a trade
 * display packet under key 1.
 */
namespace Briletro
{
	public class BazarCollectSoldPriceEvent : EventPacketBase
	{
		/// <summary>
		/// Nested in this class, so it is a separate type from the same-named enums of the other
		/// bazaar events.
		/// </summary>
		public enum BazarResultCode
		{
			Success,
			Failure,
		}

		public BazarResultCode Result;
		public TradeDisplayPacketParameter Trade;

		public BazarCollectSoldPriceEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarCollectSoldPrice;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: this.Result = (BazarResultCode)reader.ReadPackInt32(); break;
				case 1: Trade = reader.ReadParameterPacket<TradeDisplayPacketParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
