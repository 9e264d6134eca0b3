/*
 * Decodes a bazaar proceeds-collection event carrying a result, the inventory change, a flag
 * saying the exhibit list changed and the exhibit list itself, under keys 0 to 3.
 */
namespace Briletro
{
	public class BazarCollectSoldPriceFixEvent : EventPacketBase
	{
		public enum BazarResultCode
		{
			Success,
			Failure,
		}

		public BazarResultCode Result;
		public InventoryDiffPacketParameter InventoryDiff;
		public bool ExhibitListChanged;
		/// <summary>
		/// Read fills it from key 3 regardless of ExhibitListChanged, so the flag and the array are
		/// set independently and the array stays null without key 3.
		/// </summary>
		public BazarExhibitParameter[] ExhibitList;

		public BazarCollectSoldPriceFixEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarCollectSoldPriceFix;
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
				case 1: InventoryDiff = reader.ReadParameterPacket<InventoryDiffPacketParameter>(); break;
				case 2: ExhibitListChanged = reader.ReadBool(); break;
				case 3: ExhibitList = reader.ReadParameterPacketArray<BazarExhibitParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
