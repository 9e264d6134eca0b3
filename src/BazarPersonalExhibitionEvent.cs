/*
 * Decodes a personal bazaar exhibition event: the price category as a cast packed int, the
 * exhibited items as an array of packets and the exhibit quota, under keys 1 to 3.
 */
namespace Briletro
{
	public class BazarPersonalExhibitionEvent : EventPacketBase
	{
		public BazarPriceCategoryParameter PriceCategory;
		public BazarExhibitParameter[] Items;
		/// <summary>
		/// 0 when key 3 is missing.
		/// </summary>
		public int ExhibitQuota;

		public BazarPersonalExhibitionEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarPersonalExhibition;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: PriceCategory = (BazarPriceCategoryParameter)reader.ReadPackInt32(); break;
				case 2: this.Items = reader.ReadParameterPacketArray<BazarExhibitParameter>(); break;
				case 3: ExhibitQuota = reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
