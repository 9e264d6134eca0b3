/*
 * Defines a raid reward entry made of a trade payload, a reward type and a receive status. The
 * same file also holds RecipePacket. Both types read code-tagged parameters in any order and skip
 * unknown codes. The two nested enums travel as single bytes.
 */
namespace Briletro {
    public class RaidRewardParameter : ParameterPacketBase {
        public TradePacketParameter TradeParam;

        public RaidRewardParameter.RaidRewardType RewardType;

        public RaidRewardParameter.ReceivesStatus ReceiveStatus;

        public RaidRewardParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 0:
                    this.TradeParam = reader.ReadParameterPacket<TradePacketParameter>();
                    break;
                case 1:
                    // The byte is cast straight to the enum without validation. An unknown value
                    // such as 7 is stored as an undefined RaidRewardType.
                    this.RewardType = (RaidRewardParameter.RaidRewardType)reader.ReadByte();
                    break;
                case 2:
                    this.ReceiveStatus = (RaidRewardParameter.ReceivesStatus)reader.ReadByte();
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

            writer.WriteParameterCode(0);
            writer.WriteParameterPacket(this.TradeParam);
            writer.WriteParameterCode(1);
            // Both enums are narrowed to a byte. Every defined member fits; the largest value is
            // UNACQUIRED at 10.
            writer.WriteByte((byte)this.RewardType);
            writer.WriteParameterCode(2);
            writer.WriteByte((byte)this.ReceiveStatus);
        }

        /// <summary>
        /// Values start at 1, so a RewardType that Read never set stays 0, which names no member.
        /// </summary>
        public enum RaidRewardType : int {
            Join = 1,

            Random = 2,

            TotalDamageTop = 3,

            OverTotalDamage = 4,

            LastAttack = 5,
        }

        /// <summary>
        /// The values have gaps: 3–4 and 6–8 are unused, and only the listed numbers name members.
        /// </summary>
        public enum ReceivesStatus : int {
            STAY_ADD = 0,

            STAY_RECEIVE = 1,

            STAY_UPDATE = 2,

            DONE = 5,

            DELETE = 9,

            /// <summary>
            /// UNACQUIRED has no explicit value, so it takes the number after DELETE, which is 10.
            /// </summary>
            UNACQUIRED,
        }
    }
    /// <summary>
    /// RecipePacket is a separate type. It holds a recipe ID, the trade gained, the trade lost and
    /// a duration in minutes, each under its own code.
    /// </summary>
    public class RecipePacket : ParameterPacketBase {
        public int recipeId;

        public TradePacketParameter tradeGet;

        public TradePacketParameter tradeLose;

        public int timeMinute;

        public RecipePacket() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 235:
                    this.recipeId = reader.ReadPackInt32();
                    break;
                case 72:
                    // tradeGet and tradeLose share the TradePacketParameter layout. Only their
                    // codes differ: 72 versus 73.
                    this.tradeGet = reader.ReadParameterPacket<TradePacketParameter>();
                    break;
                case 73:
                    this.tradeLose = reader.ReadParameterPacket<TradePacketParameter>();
                    break;
                case 228:
                    // timeMinute is stored as a plain number of minutes, with no conversion or
                    // bound applied.
                    this.timeMinute = reader.ReadPackInt32();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This writes all 4 parameters that Read takes, in Read's order.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(4);

            writer.WriteParameterCode(235);
            writer.WritePackInt32(this.recipeId);
            writer.WriteParameterCode(72);
            // Both nested trades go to WriteParameterPacket without a null check here. A trade
            // that Read never filled is still null.
            writer.WriteParameterPacket(this.tradeGet);
            writer.WriteParameterCode(73);
            writer.WriteParameterPacket(this.tradeLose);
            writer.WriteParameterCode(228);
            writer.WritePackInt32(this.timeMinute);
        }
    }
}
