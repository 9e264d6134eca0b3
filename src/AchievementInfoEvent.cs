/*
 * Reads one achievement's id and state from keys 0 and 1, skipping other codes; State is kept as a
 * plain int with no mapping here.
 */
namespace Briletro
{
	public class AchievementInfoEvent : EventPacketBase
	{
		public int AchievementId;
		public int State;

		public AchievementInfoEvent()
		{
		}

		/// <summary>
		/// Either field keeps 0 if its key is missing.
		/// </summary>
		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: AchievementId = reader.ReadPackInt32(); break;
				case 1: State = reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AchievementInfo;
		}
	}
}
