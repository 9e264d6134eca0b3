/*
 * Reads the reply to withdrawing a bazaar exhibit: a result code under key 0 and the trade to show
 * under key 1.
 */
namespace Briletro
{
	public class BazarExhibitCancelEvent : EventPacketBase
	{
		/// <summary>
		/// Unknown is 3; this enum has no Expiration or NoExhibit members, unlike the purchase
		/// result.
		/// </summary>
		public enum BazarResultCode
		{
			Success,
			BagIsFull,
			AlreadyBought,
			Unknown,
		}

		public BazarResultCode Result;
		public TradeDisplayPacketParameter Trade;

		public BazarExhibitCancelEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarExhibitCancel;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: Result = (BazarResultCode)reader.ReadPackInt32(); break;
				case 1: Trade = reader.ReadParameterPacket<TradeDisplayPacketParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
