/*
 * Reads an exit-battle notice that fills no fields. Every parameter, whatever its code, is handed
 * to SkipParameter.
 */
namespace Briletro
{
	public class ExitBattleEvent : EventPacketBase
	{
		public ExitBattleEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ExitBattle;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					default:
						reader.SkipParameter();
						break;
				}
			}
		}
	}
}
