/*
 * Decodes a list of stamp IDs, read as an integer array at parameter code 0, into StampIdList.
 */
namespace Briletro
{
	public class CollectedStampEvent : EventPacketBase
	{
		public CollectedStampEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.CollectedStamp;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 0:
						// StampIdList stays null if code 0 is absent.
						StampIdList = reader.ReadIntArray();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int[] StampIdList;
	}
}
