/*
 * Describes one raid's ranking entry: the raid ID, a monster display ID, reward statuses, the
 * creation time, a join count, a destroyed flag and a first name. Read fills the fields by
 * parameter code and skips unknown codes. Write delegates the reward statuses to
 * RaidRewardParameter and the creation time to DateTimePacket.
 */
namespace Briletro {
    public class RaidRankingParameter : ParameterPacketBase {
        public long RaidId;

        public int MonsterDisplayId;

        public RaidRewardParameter[] RewardStatus;

        public DateTimePacket CreatedAt;

        public int JoinCount;

        /// <summary>
        /// IsDestroy is kept as a raw byte rather than a bool, and is read and written as one byte.
        /// </summary>
        public byte IsDestroy;

        public string FirstName;

        public RaidRankingParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 27:
                    // RaidId uses ReadLong, not a packed form, and Write sends it back with
                    // WriteLong.
                    this.RaidId = reader.ReadLong();
                    break;
                case 211:
                    this.MonsterDisplayId = reader.ReadPackInt32();
                    break;
                case 28:
                    this.RewardStatus = reader.ReadParameterPacketArray<RaidRewardParameter>();
                    break;
                case 29:
                    this.CreatedAt = reader.ReadParameterPacket<DateTimePacket>();
                    break;
                // Here code 30 means JoinCount, but in PlayerStatusPacket it means characterId.
                // Codes only have meaning within one packet type.
                case 30:
                    this.JoinCount = reader.ReadPackInt32();
                    break;
                case 31:
                    this.IsDestroy = reader.ReadByte();
                    break;
                case 32:
                    this.FirstName = reader.ReadString();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This writes all 7 parameters that Read takes, in Read's order.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(7);

            writer.WriteParameterCode(27);
            writer.WriteLong(this.RaidId);
            writer.WriteParameterCode(211);
            writer.WritePackInt32(this.MonsterDisplayId);
            writer.WriteParameterCode(28);
            // RewardStatus must be non-null because its Length is read. If code 28 never arrived
            // in Read, the field is still null.
            writer.WriteParameterPacketArray(this.RewardStatus, 0, this.RewardStatus.Length);
            writer.WriteParameterCode(29);
            writer.WriteParameterPacket(this.CreatedAt);
            writer.WriteParameterCode(30);
            writer.WritePackInt32(this.JoinCount);
            writer.WriteParameterCode(31);
            writer.WriteByte(this.IsDestroy);
            writer.WriteParameterCode(32);
            writer.WriteString(this.FirstName);
        }
    }
}
