/*
 * Reads which object left a battle, by object id under key 30 and object type byte under key 31,
 * the same keys that BattleEntrantEvent and AbleToEnterBattleEvent use for these two fields.
 */
namespace Briletro
{
	public class BattleLeavingEvent : EventPacketBase
	{
		public int objectId;
		public ObjectType objectType;

		public BattleLeavingEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BattleLeaving;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 30: objectId = reader.ReadPackInt32(); break;
				case 31: objectType = (ObjectType)reader.ReadByte(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
