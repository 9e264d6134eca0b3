/*
 * Pairs two trades for display: what is gained, under code 0, and what is lost, under code 1. Each
 * is a nested TradePacketParameter.
 */
namespace Briletro {
    public class TradeDisplayPacketParameter : ParameterPacketBase {
        public TradePacketParameter ItemGet;

        public TradePacketParameter ItemLose;

        public TradeDisplayPacketParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 0:
                    // Both sides share one type, so only the code decides which field receives the
                    // value. Swapping the codes would swap gain and loss.
                    this.ItemGet = reader.ReadParameterPacket<TradePacketParameter>();
                    break;
                case 1:
                    this.ItemLose = reader.ReadParameterPacket<TradePacketParameter>();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        /// <summary>
        /// This writes both trades as the 2 parameters that Read takes, in Read's order.
        /// </summary>
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(2);

            writer.WriteParameterCode(0);
            // Both trades go to WriteParameterPacket without a null check here. A field that Read
            // never filled is still null.
            writer.WriteParameterPacket(this.ItemGet);
            writer.WriteParameterCode(1);
            writer.WriteParameterPacket(this.ItemLose);
        }
    }
}
