namespace Briletro {
    /// <summary>
    /// A quest reward with charges: current and maximum charge, an expiry time and a charge type.
    /// </summary>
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
                    this.NowCharge = reader.ReadPackInt32();
                    break;
                case 2:
                    this.MaxCharge = reader.ReadPackInt32();
                    break;
                case 3:
                    this.TimeLimit = reader.ReadParameterPacket<DateTimePacket>();
                    break;
                case 4:
                    // The charge type arrives as one byte and is cast without a range check.
                    this.ChargeType = (QuestRewardChargeType)reader.ReadByte();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This announces 2 parameters although the class has five fields, and it writes none of
        /// them.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(2);
        }
    }
}
