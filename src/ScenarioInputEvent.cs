/*
 * Decodes the reply to a scenario input, with the scenario id under code 206 and a
 * ScenarioInputResponseCode result under code 1. Read assigns them in any order, casts the result
 * without a range check and skips unknown codes.
 */
namespace Briletro
{
	public class ScenarioInputEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.ScenarioInput;
		}

		public ScenarioInputEvent()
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
					case 206:
					{
						scenarioId = reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						result = (ScenarioInputResponseCode)reader.ReadPackInt32();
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

		public int scenarioId;

		public ScenarioInputResponseCode result;
	}
}
