/*
 * Decodes story progress as one nested StoryProgressPacket under code 205. Other codes are
 * skipped, and storyProgress stays null on a new instance if code 205 is absent.
 */
namespace Briletro
{
	public class StoryProgressEvent : EventPacketBase
	{
		public StoryProgressPacket storyProgress;

		public override EventCode GetEventCode()
		{
			return EventCode.StoryProgress;
		}

		public StoryProgressEvent()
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
					case 205:
					{
						storyProgress = reader.ReadParameterPacket<StoryProgressPacket>();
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
