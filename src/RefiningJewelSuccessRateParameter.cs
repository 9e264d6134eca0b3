/*
 * Carries an item master ID, an item level and an added success rate. Read takes them under codes
 * 0–2 in any order and skips other codes.
 */
namespace Briletro {
    public class RefiningJewelSuccessRateParameter : ParameterPacketBase {
        public int ItemMstId;

        public int ItemLevel;

        public float AddRate;

        public RefiningJewelSuccessRateParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 0:
                    this.ItemMstId = reader.ReadPackInt32();
                    break;
                case 1:
                    // ItemLevel arrives as a single byte and is widened to int, so after Read it
                    // is always in 0–255.
                    this.ItemLevel = reader.ReadByte();
                    break;
                case 2:
                    // AddRate is read and written as a float, with no scaling here.
                    this.AddRate = reader.ReadFloat();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This writes all 3 parameters that Read takes, in Read's order.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(3);

            writer.WriteParameterCode(0);
            writer.WritePackInt32(this.ItemMstId);
            writer.WriteParameterCode(1);
            // Writing narrows ItemLevel back to a byte. A level of 300 set in code would be sent
            // as 44, because only the low 8 bits survive.
            writer.WriteByte((byte)this.ItemLevel);
            writer.WriteParameterCode(2);
            writer.WriteFloat(this.AddRate);
        }
    }
}
