/*
 * Marks an assistant target battle's end and keeps no data: Read consumes the event code and skips
 * every parameter, leaving the reader past them.
 */
namespace Briletro
{
	public class AssistantTargetBattleFinishedEvent : EventPacketBase
	{
		public AssistantTargetBattleFinishedEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AssistantTargetBattleFinished;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
