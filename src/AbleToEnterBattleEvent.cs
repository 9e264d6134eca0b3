/*
 * Decodes a server event saying whether one object may enter battle, filling the object id, the
 * object type and the flag from keyed parameters and skipping any key it does not know.
 */
namespace Briletro
{
	public class AbleToEnterBattleEvent : EventPacketBase
	{
		public int objectId;
		public ObjectType objectType;
		public bool ableToEnterBattle;

		public AbleToEnterBattleEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AbleToEnterBattle;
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
				// The byte is cast without a range check, so an unlisted value is kept as a raw
				// ObjectType.
				case 31: objectType = (ObjectType)reader.ReadByte(); break;
				case 165: ableToEnterBattle = reader.ReadBool(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
