/*
 * Base for incoming events, each of which reports its event code and decodes itself from a reader.
 */
namespace Briletro
{
	public abstract class EventPacketBase
	{
		public abstract EventCode GetEventCode();

		public abstract void Read(NetworkReader reader);
	}
}
