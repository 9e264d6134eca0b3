/*
 * Decodes a bazaar listing event with a two-value result, the inventory difference, a changed flag
 * and the full exhibit list, using the same keys 0 to 3 as the other Fix events.
 */
namespace Briletro
{
	public class BazarExhibitItemFixEvent : EventPacketBase
	{
		public enum BazarResultCode
		{
			Success,
			Failure,
		}

		public BazarResultCode result;
		public InventoryDiffPacketParameter DiffPacket;
		public bool ExhibitListChanged;
		/// <summary>
		/// Null unless key 3 arrives, and set independently of ExhibitListChanged.
		/// </summary>
		public BazarExhibitParameter[] ExhibitList;

		public BazarExhibitItemFixEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarExhibitItemFix;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: result = (BazarResultCode)reader.ReadPackInt32(); break;
				case 1: DiffPacket = reader.ReadParameterPacket<InventoryDiffPacketParameter>(); break;
				case 2: ExhibitListChanged = reader.ReadBool(); break;
				case 3: ExhibitList = reader.ReadParameterPacketArray<BazarExhibitParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
