/*
 * Decodes a PvP application status event carrying one reason code, read as a byte under key 0 and
 * cast to ApplyPvPBattleInfoReason.
 */
namespace Briletro
{
	public class ApplyPvPBattleInfoEvent : EventPacketBase
	{
		public ApplyPvPBattleInfoReason PvPReason;

		public ApplyPvPBattleInfoEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.ApplyPvPBattleInfo;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				// The cast does not check that the byte names a defined member.
				case 0: PvPReason = (ApplyPvPBattleInfoReason)reader.ReadByte(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
