/*
 * Decodes the outcome of a channel-selection request, a single result byte at parameter code 0,
 * into the nested enum. Every other code is skipped.
 */
namespace Briletro
{
	public class ChannelSelectEvent : EventPacketBase
	{
		public enum ChannelSelectResult
		{
			Success = 0,
			FieldPlayersMax = 1,
			MissPassWord = 2,
			FoundChannel = 3,
			NoChangeChannelMap = 4,
			ChannelRestriction = 5,
		}

		public ChannelSelectEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ChannelSelect;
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
						// If code 0 never arrives, result stays at its default 0, which is the
						// value named Success.
						this.result = (ChannelSelectEvent.ChannelSelectResult)reader.ReadByte();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public ChannelSelectEvent.ChannelSelectResult result;
	}
}
