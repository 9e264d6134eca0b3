/*
 * Decodes the compose slot list: an array of slot packets at code 237 and the slot maximum at code
 * 239.
 */
namespace Briletro
{
	public class ComposeListEvent : EventPacketBase
	{
		public ComposeListEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ComposeList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 237:
						slots = reader.ReadParameterPacketArray<ComposeSlotPacket>();
						break;
					case 239:
						// slotMax is stored apart from slots, so Read does not tie it to the
						// array's length.
						slotMax = reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public ComposeSlotPacket[] slots;
		public int slotMax;
	}
}
