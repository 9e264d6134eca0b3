/*
 * Decodes a status event made of a leader index under code 1, an array of nested
 * PlayerStatusPacket entries under code 224 and a nation as one byte under code 219. Read assigns
 * them in any order and skips unknown codes.
 */
namespace Briletro
{
	public class StatusEvent : EventPacketBase
	{
		public int LeaderIndex;

		public PlayerStatusPacket[] playerStatuses;

		public NationType nation;

		public override EventCode GetEventCode()
		{
			return EventCode.Status;
		}

		public StatusEvent()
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
						LeaderIndex = reader.ReadPackInt32();
						break;
					}
					case 224:
					{
						playerStatuses = reader.ReadParameterPacketArray<PlayerStatusPacket>();
						break;
					}
					case 219:
					{
						nation = (NationType)reader.ReadByte();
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
	}
}
