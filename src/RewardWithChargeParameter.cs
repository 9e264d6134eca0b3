/*
 * Tracks a quest reward's charge state: the reward ID, the current and maximum charge, a time
 * limit and a charge type. Read stores each value by its code, 0 through 4, and skips any other
 * code.
 */
namespace Briletro {
    public class RewardWithChargeParameter : ParameterPacketBase {
        public int QuestRewardID;

        public int NowCharge;

        public int MaxCharge;

        public DateTimePacket TimeLimit;

        public QuestRewardChargeType ChargeType;

        public RewardWithChargeParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 0:
                    this.QuestRewardID = reader.ReadPackInt32();
                    break;
                case 1:
                    // NowCharge and MaxCharge are stored independently. Nothing here keeps
                    // NowCharge at or below MaxCharge.
                    this.NowCharge = reader.ReadPackInt32();
                    break;
                case 2:
                    this.MaxCharge = reader.ReadPackInt32();
                    break;
                case 3:
                    // TimeLimit is a nested DateTimePacket. It stays null if code 3 is absent.
                    this.TimeLimit = reader.ReadParameterPacket<DateTimePacket>();
                    break;
                case 4:
                    // The charge type byte is cast to the enum without checking that the value is
                    // defined.
                    this.ChargeType = (QuestRewardChargeType)reader.ReadByte();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This writes all five fields as the 5 parameters that Read takes, in Read's order.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(5);

            writer.WriteParameterCode(0);
            writer.WritePackInt32(this.QuestRewardID);
            writer.WriteParameterCode(1);
            writer.WritePackInt32(this.NowCharge);
            writer.WriteParameterCode(2);
            writer.WritePackInt32(this.MaxCharge);
            writer.WriteParameterCode(3);
            writer.WriteParameterPacket(this.TimeLimit);
            writer.WriteParameterCode(4);
            // Only the low 8 bits of ChargeType are written.
            writer.WriteByte((byte)this.ChargeType);
        }
    }
}
