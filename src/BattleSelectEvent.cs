/*
 * Decodes the result of a battle command selection: a success flag and the character, action and
 * target ids, under keys 1, 30, 84 and 85.
 */
namespace Briletro
{
	public class BattleSelectEvent : EventPacketBase
	{
		public bool success;
		public int characterId;
		public int actionId;
		public int targetId;

		public BattleSelectEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BattleSelect;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				// success is false both when the server sends false and when key 1 is missing.
				case 1: success = reader.ReadBool(); break;
				case 30: characterId = reader.ReadPackInt32(); break;
				case 84: actionId = reader.ReadPackInt32(); break;
				case 85: targetId = reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
