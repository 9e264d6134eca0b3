/*
 * Decodes the result of trying to enter a house room as one byte under code 0, cast to
 * EnterHouseRoomResult without a range check. Other codes are skipped and leave Result unchanged.
 */
namespace Briletro
{
	public class TryEnterHouseRoomEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.TryEnterHouseRoom;
		}

		public TryEnterHouseRoomEvent()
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
					case 0:
					{
						Result = (EnterHouseRoomResult)reader.ReadByte();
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

		public EnterHouseRoomResult Result;
	}
}
