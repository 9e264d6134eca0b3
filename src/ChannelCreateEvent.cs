/*
 * Decodes the outcome of a channel-creation request, a single result byte at code 0, into the
 * nested result enum.
 */
namespace Briletro
{
	public class ChannelCreateEvent : EventPacketBase
	{
		/// <summary>
		/// The named values skip 2 and 3. A byte of 2 still casts without error and leaves result
		/// holding an unnamed value.
		/// </summary>
		public enum ChannelCreateResut
		{
			Success = 0,
			Failure = 1,
			NoChangeChannelMap = 4,
			ChannelRestriction = 5,
		}
		public ChannelCreateEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ChannelCreate;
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
						this.result = (ChannelCreateEvent.ChannelCreateResut)reader.ReadByte();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public ChannelCreateEvent.ChannelCreateResut result;
	}
}
