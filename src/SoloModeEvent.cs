/*
 * Decodes a solo mode state as one byte under code 210, cast to SoloMode without a range check.
 * Other codes are skipped and leave soloMode unchanged.
 */
namespace Briletro
{
	public class SoloModeEvent : EventPacketBase
	{
		public SoloMode soloMode;

		public override EventCode GetEventCode()
		{
			return EventCode.SoloMode;
		}

		public SoloModeEvent()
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
					case 210:
					{
						soloMode = (SoloMode)reader.ReadByte();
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
