/*
 * Reads the reply to putting an item up in the bazaar: a result code and the resulting trade
 * display packet.
 */
namespace Briletro
{
	public class BazarExhibitItemEvent : EventPacketBase
	{
		/// <summary>
		/// Values run from 0 for Success to 4 for EquipUseJewel; a packed int outside that range is
		/// cast without a check.
		/// </summary>
		public enum BazarResultCode
		{
			Success,
			SlotIsFull,
			EquipNow,
			NotFoundItem,
			EquipUseJewel
		}

		public BazarResultCode Result;
		public TradeDisplayPacketParameter Trade;

		public BazarExhibitItemEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarExhibitItem;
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
