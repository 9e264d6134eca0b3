/*
 * Reads a server event that carries the ids of completed achievements under key 0 into
 * AchievementIdList; every other parameter code is skipped.
 */
namespace Briletro
{
	public class AchievementCompleteListEvent : EventPacketBase
	{
		/// <summary>
		/// Stays null if the event has no key 0.
		/// </summary>
		public int[] AchievementIdList;

		public AchievementCompleteListEvent()
		{
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: AchievementIdList = reader.ReadIntArray(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AchievementCompleteList;
		}
	}
}
