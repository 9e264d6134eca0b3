/*
 * Reads a PvP battle application event whose only used parameter, key 0, is the challenger's id;
 * other keys are skipped.
 */
namespace Briletro
{
	public class ApplyPvPBattleEvent : EventPacketBase
	{
		/// <summary>
		/// 0 if key 0 is absent.
		/// </summary>
		public int ChallengerId;

		public ApplyPvPBattleEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.ApplyPvPBattle;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: ChallengerId = reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
