/*
 * Decodes the result of a character-creation request, a single bool at parameter code 1.
 */
namespace Briletro
{
	public class CreateCharacterEvent : EventPacketBase
	{
		public CreateCharacterEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.CreateCharacter;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 1:
						// If code 1 never arrives, result stays false, the same value as a
						// reported failure.
						this.result = reader.ReadBool();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public bool result;
	}
}
