/*
 * Sends a lottery action with two parameters: the operation as one byte under code 0 and the
 * lottery ID as an int under code 1.
 */
namespace Briletro {
    public class AlstLotteryReq : RequestPacketBase {
        public AlstLotteryOperationCode OperationBinary;

        public int AlstLotteryId;

        public AlstLotteryReq(AlstLotteryOperationCode operationBinary, int alstLotteryId) {
            this.OperationBinary = operationBinary;
            this.AlstLotteryId = alstLotteryId;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AlstLottery;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            // Only the low byte of the operation value is sent, so the enum values must stay
            // within 0–255 to arrive unchanged.
            writer.WriteByte((byte)this.OperationBinary);
            writer.WriteParameterCode(1);
            writer.WriteInt(this.AlstLotteryId);
        }
    }
}
