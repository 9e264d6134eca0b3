/*
 * Decodes a field entrant's full state: identity, name, position and facing, hit points, looks,
 * battle flags, movement mode, level, job, rarity, GM flag, event battle ID, expiry time, parent
 * object and ride looks. Read handles nineteen parameter codes, some shared with
 * EntrantBattleChangedEvent (30, 31 and 117), and skips any others.
 */
namespace Briletro
{
	public class FieldEntrantEvent : EventPacketBase
	{
		public FieldEntrantEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.FieldEntrant;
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
					case 91:
						name = reader.ReadString();
						break;
					case 111:
						position = reader.ReadParameterPacket<Vector3Parameter>();
						break;
					case 113:
						// Only one rotation value is sent, as a float, whereas position arrives as
						// a nested Vector3Parameter packet.
						rotationY = reader.ReadFloat();
						break;
					case 118:
						hitPoint = reader.ReadPackInt32();
						break;
					case 119:
						maxHitPoint = reader.ReadPackInt32();
						break;
					case 212:
						avatarLook = reader.ReadParameterPacket<AvatarLookPacket>();
						break;
					case 117:
						isBattle = reader.ReadBool();
						break;
					case 165:
						ableToEnterBattle = reader.ReadBool();
						break;
					case 180:
						// The movement mode arrives as a packed integer and is cast to
						// FieldEntrantMoveMode unchecked.
						fieldAIId = (FieldEntrantMoveMode)reader.ReadPackInt32();
						break;
					case 102:
						Level = reader.ReadPackInt32();
						break;
					case 100:
						JobId = reader.ReadPackInt32();
						break;
					case 1:
						// rareRank is a packed integer, so a value outside the ranks listed on the
						// field is stored as is.
						rareRank = reader.ReadPackInt32();
						break;

					case 0:
						GmFlg = reader.ReadBool();
						break;
					case 24:
						this.eventBattleId = reader.ReadPackInt32();
						break;
					case 2:
						// limitedAt and RideCharacterLook are nested packets and stay null when
						// their codes are absent; parentObjectId stays 0.
						limitedAt = reader.ReadParameterPacket<DateTimePacket>();
						break;
					case 3:
						parentObjectId = reader.ReadPackInt32();
						break;
					case 4:
						RideCharacterLook = reader.ReadParameterPacket<RideCharacterAvatarLookParameter>();
						break;

					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int objectId;
		public ObjectType objectType;
		public string name;
		public Vector3Parameter position;
		public float rotationY;
		public int hitPoint; //キャラクターの場合のみ使用。エンティティは省く。(現在の挙動)
		public int maxHitPoint; //キャラクターの場合のみ使用。エンティティは省く。(現在の挙動)
		public AvatarLookPacket avatarLook;
		public bool isBattle;
		public bool ableToEnterBattle;
		public FieldEntrantMoveMode fieldAIId;
        public int Level;
        public int JobId;
        public int eventBattleId; //イベントバトルならそのidが入る。0ならば通常のバトル。
        public int rareRank; // 0 非レアリティ
                              // 1 ノーマル
                              // 2 ブロンズ
                              // 3 シルバー
                              // 4 ゴールド
                              // 5 プラチナ
                              // 6 ゴッド
                              // 7 スペシャル
		public bool GmFlg;
		public DateTimePacket limitedAt; // ExpiredObject(バイキャス番長のオバケ)用
		public int parentObjectId; //騎乗している自キャラクターのobjectId
		public RideCharacterAvatarLookParameter RideCharacterLook; //フィールドで表示する騎乗しているキャラのアバター情報
	}
}
