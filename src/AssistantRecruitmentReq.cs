/*
 * Sends an assistant recruitment code as a single one-byte parameter, preceded by the request code
 * and a parameter count of 1.
 */
namespace Briletro {
    public class AssistantRecruitmentReq : RequestPacketBase {
        public AssistantReqCode RecruitmentCode;

        public AssistantRecruitmentReq(AssistantReqCode _recruitmentCode) {
            this.RecruitmentCode = _recruitmentCode;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AssistantRecruitment;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            // As in AssistantApplicationReq, the single parameter uses code 1 rather than 0.
            writer.WriteParameterCode(1);
            writer.WriteByte((byte)this.RecruitmentCode);
        }
    }
}
