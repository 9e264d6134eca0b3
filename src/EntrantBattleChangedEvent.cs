/*
 * Decodes a change in an entrant's battle state: the object ID at code 30, its type byte at 31 and
 * the in-battle flag at 117.
 */
namespace Briletro
{
	public class EntrantBattleChangedEvent : EventPacketBase
	{
		public EntrantBattleChangedEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.EntrantBattleChanged;
		}
		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 30:
						objectId = reader.ReadPackInt32();
						break;
					case 31:
						objectType = (ObjectType)reader.ReadByte();
						break;
					case 117:
						// These three codes match the same three fields in FieldEntrantEvent.
						isBattle = reader.ReadBool();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int objectId;
		public ObjectType objectType;
		public bool isBattle;
	}
}
