/*
 * Decodes the list of world maps already visited as an int array under code 1. Other codes are
 * skipped, and TraveledMapIds stays null on a new instance if code 1 never arrives.
 */
namespace Briletro
{
	public class TraveledWorldMapListEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.TraveledWorldMapList;
		}

		public TraveledWorldMapListEvent()
		{
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 1:
					{
						TraveledMapIds = reader.ReadIntArray();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}

		public int[] TraveledMapIds;
	}
}
