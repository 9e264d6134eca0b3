/*
 * Decodes the response to a compose-start request. Like the cancel reply, it reads a single packed
 * integer at parameter 229, casts it to ComposeResponseCode and skips every other code.
 */
namespace Briletro
{
	public class ComposeStartEvent : EventPacketBase
	{
		public ComposeStartEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ComposeStart;
		}
		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 229:
						result = (ComposeResponseCode)reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public ComposeResponseCode result;
	}
}
