/*
 * Decodes the result of setting a home point as one boolean under code 0. Other codes are skipped,
 * and result stays false on a new instance if code 0 never arrives.
 */
namespace Briletro
{
	public class SetHomePointEvent : EventPacketBase
	{
		public bool result;

		public override EventCode GetEventCode()
		{
			return EventCode.SetHomePoint;
		}

		public SetHomePointEvent()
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
					case 0:
					{
						result = reader.ReadBool();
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
	}
}
