/*
 * Builds a request with no parameters. Write emits only the request code and a parameter count of
 * zero.
 */
namespace Briletro {
    public class AutoBondApplicationReq : RequestPacketBase {
        public AutoBondApplicationReq() {
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AutoBondApplication;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
