/*
 * Represents a skill deck: an auto skill ID, a name and a list of skill IDs. Read fills the fields
 * under codes 61, 62 and 37 in any order, and Write sends all three under those codes.
 */
namespace Briletro {
    public class SkillDeckPacket : ParameterPacketBase {
        public int autoSkillId;

        public string name;

        public int[] skillIds;

        public SkillDeckPacket() {
        }

        /// <summary>
        /// Stores the given array reference, not a copy, so later changes the caller makes to the
        /// array show up in this packet.
        /// </summary>
        public SkillDeckPacket(int autoSkillId, string name, int[] skillIds) {
            this.autoSkillId = autoSkillId;
            this.name = name;
            this.skillIds = skillIds;
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 61:
                    this.autoSkillId = reader.ReadPackInt32();
                    break;
                case 62:
                    this.name = reader.ReadString();
                    break;
                case 37:
                    // Code 37 also appears in PlayerStatusPacket, where it carries packets instead
                    // of ints. Codes are scoped to each packet type.
                    this.skillIds = reader.ReadIntArray();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(61);
            writer.WriteInt(this.autoSkillId);
            writer.WriteParameterCode(62);
            writer.WriteString(this.name);
            writer.WriteParameterCode(37);
            // skillIds must be non-null. An empty array is allowed and passes a length of 0.
            writer.WriteIntArray(this.skillIds, 0, this.skillIds.Length);
        }
    }
}
