/*
 * Decodes an event whose key 0 holds an array of AchievementParameter packets, stored in
 * Achievement; every other parameter code is skipped.
 */
namespace Briletro
{
	public class AchievementMidListEvent : EventPacketBase
	{
		/// <summary>
		/// Null when key 0 never appears; a repeated key 0 replaces the earlier array.
		/// </summary>
		public AchievementParameter[] Achievement;

		public AchievementMidListEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AchievementMidList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: Achievement = reader.ReadParameterPacketArray<AchievementParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
