/*
 * Decodes a bazaar purchase event with the same result codes as BazarExhibitBuyEvent, declared
 * again as its own nested enum, and the resulting inventory change under key 1.
 */
namespace Briletro
{
	public class BazarExhibitBuyFixEvent : EventPacketBase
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
		/// <summary>
		/// Stays null when key 1 is not sent.
		/// </summary>
		public InventoryDiffPacketParameter InventoryDiff;

		public BazarExhibitBuyFixEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarExhibitBuyFix;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				// Key 0 is a packed int, not a byte.
				case 0: result = (BazarExhibitBuyFixEvent.BazarResultCode)reader.ReadPackInt32(); break;
				case 1: InventoryDiff = reader.ReadParameterPacket<InventoryDiffPacketParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
