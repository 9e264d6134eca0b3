/*
 * Decodes the response to a compose-cancel request, a single code at parameter 229, into result.
 */
namespace Briletro
{
	public class ComposeCancelEvent : EventPacketBase
	{
		public ComposeCancelEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ComposeCancel;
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
						// The response code is read as a packed integer and then cast. It is not
						// read as a byte like most result enums.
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
