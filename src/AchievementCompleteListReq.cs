/*
 * Builds a request with no parameters. Write emits the code from GetRequestCode and then a
 * parameter count of zero, so the request code is the entire message.
 */
namespace Briletro {
    public class AchievementCompleteListReq : RequestPacketBase {
        public AchievementCompleteListReq() {
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AchievementCompleteList;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
