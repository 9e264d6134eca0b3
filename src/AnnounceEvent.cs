/*
 * Decodes a broadcast announcement with an id, a message string and an end time read as a
 * DateTimePacket.
 */
namespace Briletro
{
	public class AnnounceEvent : EventPacketBase
	{
		public int AnnounceId;
		public string Message;
		public DateTimePacket EndTime;

		public AnnounceEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.Announce;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: AnnounceId = reader.ReadPackInt32(); break;
				// The keys here are 1, 11 and 2, not consecutive; Message stays null without key
				// 11.
				case 11: this.Message	= reader.ReadString(); break;
				case 2: EndTime = reader.ReadParameterPacket<DateTimePacket>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
