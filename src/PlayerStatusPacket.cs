namespace Briletro {
    /// <summary>
    /// Player status as read from the server. Each field is tagged by a parameter code, and the
    /// tags may arrive in any order. A field whose code is absent keeps its default value: 0, or
    /// null for arrays and nested packets.
    /// </summary>
    public class PlayerStatusPacket : ParameterPacketBase {
        public int characterId;

        public string name;

        public int jobId;

        public int jobLevel;

        public int jobExp;

        public int jobNextExp;

        public JobHistoryParam[] jobHistory;

        public CharacterStatusBasePacket baseStatus;

        public HaveSkillPacket[] haveSkills;

        public int currentSkillDeckIndex;

        public SkillDeckPacket[] skillDecks;

        public int MaxSkillSetNum;

        public int MaxDeckNum;

        public long[] equipItemUniqueIds;

        public long[] subEquipItemUniqueIds;

        public long[] avatarEquipItemUniqueIds;

        public int hitPoint;

        public int maxHitPoint;

        public AvatarLookPacket avatarLook;

        public ItemDataPacketParameter[] equippedDresserItem;

        public CharacterRideParameter ridingCharacterParam;

        public PlayerStatusPacket() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            // A code that appears twice overwrites the earlier value. Unknown codes are skipped,
            // so fields the server adds later do not break this parse.
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 30:
                    this.characterId = reader.ReadPackInt32();
                    break;
                case 91:
                    this.name = reader.ReadString();
                    break;
                case 52:
                    this.jobId = reader.ReadPackInt32();
                    break;
                case 53:
                    this.jobLevel = reader.ReadPackInt32();
                    break;
                case 54:
                    this.jobExp = reader.ReadPackInt32();
                    break;
                case 68:
                    this.jobNextExp = reader.ReadPackInt32();
                    break;
                case 67:
                    this.jobHistory = reader.ReadParameterPacketArray<JobHistoryParam>();
                    break;
                case 225:
                    this.baseStatus = reader.ReadParameterPacket<CharacterStatusBasePacket>();
                    break;
                case 37:
                    this.haveSkills = reader.ReadParameterPacketArray<HaveSkillPacket>();
                    break;
                case 64:
                    this.currentSkillDeckIndex = reader.ReadPackInt32();
                    break;
                case 63:
                    this.skillDecks = reader.ReadParameterPacketArray<SkillDeckPacket>();
                    break;
                // Codes 0 to 3 are reused here as local tags. They only have meaning inside this
                // packet, so other packets may give the same numbers other meanings.
                case 0:
                    this.MaxSkillSetNum = reader.ReadPackInt32();
                    break;
                case 1:
                    this.MaxDeckNum = reader.ReadPackInt32();
                    break;
                case 44:
                    this.equipItemUniqueIds = reader.ReadLongArray();
                    break;
                case 243:
                    this.subEquipItemUniqueIds = reader.ReadLongArray();
                    break;
                case 252:
                    this.avatarEquipItemUniqueIds = reader.ReadLongArray();
                    break;
                case 118:
                    this.hitPoint = reader.ReadPackInt32();
                    break;
                case 119:
                    this.maxHitPoint = reader.ReadPackInt32();
                    break;
                case 212:
                    this.avatarLook = reader.ReadParameterPacket<AvatarLookPacket>();
                    break;
                case 2:
                    this.equippedDresserItem = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                    break;
                case 3:
                    this.ridingCharacterParam = reader.ReadParameterPacket<CharacterRideParameter>();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This announces 17 parameters but writes none of them. Any caller that relies on
        /// serializing this packet gets only the header.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(17);
        }
    }
}
