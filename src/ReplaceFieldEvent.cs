/*
 * Decodes the reply to a field replacement, with a success flag under code 1 and the gold amount
 * afterwards under code 41. Read assigns them in any order and skips the rest, and an absent flag
 * leaves success false on a new instance.
 */
namespace Briletro
{
	public class ReplaceFieldEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.ReplaceField;
		}

		public ReplaceFieldEvent()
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
						success = reader.ReadBool();
						break;
					}
					case 41:
					{
						AfterGold = reader.ReadPackInt32();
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

		public bool success;

		public int AfterGold;
	}
}
