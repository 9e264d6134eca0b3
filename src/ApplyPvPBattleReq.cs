/*
 * Requests a PvP battle. The single parameter is the reason, sent as one byte under code 0 after a
 * parameter count of 1.
 */
namespace Briletro {
    public class ApplyPvPBattleReq : RequestPacketBase {
        public ApplyPvPBattleReason PvPReason;

        public ApplyPvPBattleReq(ApplyPvPBattleReason inPvpReason) {
            this.PvPReason = inPvpReason;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.ApplyPvPBattle;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0);
            // The cast keeps only the low 8 bits of the reason value.
            writer.WriteByte((byte)this.PvPReason);
        }
    }
}
