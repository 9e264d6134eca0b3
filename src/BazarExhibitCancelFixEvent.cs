/*
 * Decodes a bazaar cancel event holding a result, the inventory difference as DiffPacket, a flag
 * saying the exhibit list changed and the new exhibit list, with keys 0 to 3 laid out as in
 * BazarCollectSoldPriceFixEvent.
 */
namespace Briletro
{
	public class BazarExhibitCancelFixEvent : EventPacketBase
	{
		public enum BazarResultCode
		{
			Success,
			BagIsFull,
			AlreadyBought,
			Unknown,
		}

		public BazarResultCode result;
		public InventoryDiffPacketParameter DiffPacket;
		/// <summary>
		/// ExhibitListChanged and ExhibitList are read separately, so the flag can be true while
		/// the list stays null if key 3 is omitted.
		/// </summary>
		public bool ExhibitListChanged;
		public BazarExhibitParameter[] ExhibitList;

		public BazarExhibitCancelFixEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarExhibitCancelFix;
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
