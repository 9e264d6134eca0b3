/*
 * Holds a player character's full status and can write it back out. Read consumes a header, then a
 * parameter count, then that many code-tagged values in any order. It stores each value by its
 * code and skips codes it does not know. Nested packets and arrays of them are handled by their
 * own types through the reader and writer. The layouts for job history, skills, decks, avatar
 * look, dresser items and riding state therefore live in those classes.
 */
namespace Briletro {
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

        /// <summary>
        /// The index is stored exactly as sent. Nothing here checks it against the length of
        /// skillDecks.
        /// </summary>
        public int currentSkillDeckIndex;

        public SkillDeckPacket[] skillDecks;

        public int MaxSkillSetNum;

        public int MaxDeckNum;

        /// <summary>
        /// Three separate arrays of 64-bit item IDs arrive under codes 44, 243 and 252.
        /// </summary>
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
            // The leading event code is read and discarded. Only the count and the parameters
            // after it are used.
            reader.ReadEventCode();
            // The count bounds the loop, so a count of 0 leaves every field at its previous value.
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                // Codes may arrive in any order. A repeated code overwrites the earlier value, and
                // a code missing from the stream leaves its field unchanged.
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
                // Codes 0–3 map to the deck limits, dresser items and riding state here. The same
                // small numbers carry other fields in other packet types.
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
                    // Unknown codes go to SkipParameter instead of failing, so extra parameters in
                    // the stream are tolerated.
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This writes all 21 parameters that Read takes, in Read's order.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            // Write puts RequestCode.Parameter in the leading slot, which Read treats as an event
            // code and discards.
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(21);

            writer.WriteParameterCode(30);
            // Integer fields are written with WritePackInt32 to match the ReadPackInt32 calls in
            // Read.
            writer.WritePackInt32(this.characterId);
            writer.WriteParameterCode(91);
            writer.WriteString(this.name);
            writer.WriteParameterCode(52);
            writer.WritePackInt32(this.jobId);
            writer.WriteParameterCode(53);
            writer.WritePackInt32(this.jobLevel);
            writer.WriteParameterCode(54);
            writer.WritePackInt32(this.jobExp);
            writer.WriteParameterCode(68);
            writer.WritePackInt32(this.jobNextExp);
            writer.WriteParameterCode(67);
            // Every array field must be non-null before Write, because each call reads its Length.
            // An array that Read never received stays null and would throw NullReferenceException
            // here.
            writer.WriteParameterPacketArray(this.jobHistory, 0, this.jobHistory.Length);
            writer.WriteParameterCode(225);
            // Single nested packets such as baseStatus, avatarLook and ridingCharacterParam go
            // straight to WriteParameterPacket without a null check here.
            writer.WriteParameterPacket(this.baseStatus);
            writer.WriteParameterCode(37);
            writer.WriteParameterPacketArray(this.haveSkills, 0, this.haveSkills.Length);
            writer.WriteParameterCode(64);
            writer.WritePackInt32(this.currentSkillDeckIndex);
            writer.WriteParameterCode(63);
            writer.WriteParameterPacketArray(this.skillDecks, 0, this.skillDecks.Length);
            writer.WriteParameterCode(0);
            writer.WritePackInt32(this.MaxSkillSetNum);
            writer.WriteParameterCode(1);
            writer.WritePackInt32(this.MaxDeckNum);
            writer.WriteParameterCode(44);
            // Each ID array is written whole, from index 0 through its full Length.
            writer.WriteLongArray(this.equipItemUniqueIds, 0, this.equipItemUniqueIds.Length);
            writer.WriteParameterCode(243);
            writer.WriteLongArray(this.subEquipItemUniqueIds, 0, this.subEquipItemUniqueIds.Length);
            writer.WriteParameterCode(252);
            writer.WriteLongArray(this.avatarEquipItemUniqueIds, 0, this.avatarEquipItemUniqueIds.Length);
            writer.WriteParameterCode(118);
            writer.WritePackInt32(this.hitPoint);
            writer.WriteParameterCode(119);
            writer.WritePackInt32(this.maxHitPoint);
            writer.WriteParameterCode(212);
            writer.WriteParameterPacket(this.avatarLook);
            writer.WriteParameterCode(2);
            writer.WriteParameterPacketArray(this.equippedDresserItem, 0, this.equippedDresserItem.Length);
            writer.WriteParameterCode(3);
            writer.WriteParameterPacket(this.ridingCharacterParam);
        }
    }
}
