/*
 * Builds a request with no parameters. Write emits only the request code and a parameter count of
 * zero.
 */
namespace Briletro {
    public class AchievementMidListReq : RequestPacketBase {
        public AchievementMidListReq() {
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AchievementMidList;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
