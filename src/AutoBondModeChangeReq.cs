/*
 * Changes the auto-bond mode for one bond. The bond ID goes out as an int under code 1 and the
 * change type as one byte under code 2.
 */
namespace Briletro {
    public class AutoBondModeChangeReq : RequestPacketBase {
        public int BondId;

        public AutoBondModeChangeType ChangeType;

        public AutoBondModeChangeReq(int bondId, AutoBondModeChangeType changeType) {
            this.BondId = bondId;
            this.ChangeType = changeType;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AutoBondModeChange;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(2);
            // The codes start at 1, not 0, so the code and the position differ by one for both
            // parameters.
            writer.WriteParameterCode(1);
            writer.WriteInt(this.BondId);
            writer.WriteParameterCode(2);
            writer.WriteByte((byte)this.ChangeType);
        }
    }
}
