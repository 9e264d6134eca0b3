/*
 * Requests a bag extension with two parameters: a multiple as an int under code 1 and an
 * identifier string under code 200.
 */
namespace Briletro {
    public class BagExtendReq : RequestPacketBase {
        public int Multiple;

        public string Identifier;

        /// <summary>
        /// The constructor leaves Multiple at 0 and Identifier null, so callers assign both fields
        /// before Write.
        /// </summary>
        public BagExtendReq() {
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.BagExtend;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(1);
            writer.WriteInt(this.Multiple);
            writer.WriteParameterCode(200);
            writer.WriteString(this.Identifier);
        }
    }
}
