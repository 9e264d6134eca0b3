/*
 * Decodes one participant joining a battle: its object id and type, name, current and maximum hit
 * points, avatar look, enemy index, a GM flag and the id of its parent for multi monsters.
 */
namespace Briletro
{
	public class BattleEntrantEvent : EventPacketBase
	{
		public int objectId;
		public ObjectType objectType;
		public string name;
		public int hitPoint;
		public int maxHitPoint;
		public AvatarLookPacket avatarLook;
		public int enemyIndex;

		public bool		GmFlg;				///< GMフラグ
		/// <summary>
		/// If key 1 is absent the field stays 0, not -1, so a missing parameter cannot be told
		/// apart from a parent id of 0.
		/// </summary>
		public int		ParentObjectId;		///< マルチモンスターの親(-1=その概念が無い)


		public BattleEntrantEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BattleEntrant;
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
				case 91: name = reader.ReadString(); break;
				case 118: hitPoint = reader.ReadPackInt32(); break;
				case 119: maxHitPoint = reader.ReadPackInt32(); break;
				case 212: avatarLook = reader.ReadParameterPacket<AvatarLookPacket>(); break;
				case 34: enemyIndex = reader.ReadPackInt32(); break;
				case 0: GmFlg = reader.ReadBool(); break;				// GMフラグ
				case 1: ParentObjectId = reader.ReadPackInt32(); break;	// 親のオブジェクトId
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
