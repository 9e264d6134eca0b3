/*
 * Sends an assistant application code as a single one-byte parameter, preceded by the request code
 * and a parameter count of 1.
 */
namespace Briletro {
    public class AssistantApplicationReq : RequestPacketBase {
        public AssistantReqCode ApplicationCode;

        public AssistantApplicationReq(AssistantReqCode _applicationCode) {
            this.ApplicationCode = _applicationCode;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AssistantApplication;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            // The only parameter is tagged with code 1, not 0. Code numbers here do not follow the
            // parameter's position.
            writer.WriteParameterCode(1);
            writer.WriteByte((byte)this.ApplicationCode);
        }
    }
}
