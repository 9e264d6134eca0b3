/*
 * Sends one achievement ID. Write emits the request code, a parameter count of 1, and then the ID
 * under parameter code 0.
 */
namespace Briletro {
    public class AchievementGetRewardReq : RequestPacketBase {
        public int AchievementID;

        public AchievementGetRewardReq(int _achieveId) {
            this.AchievementID = _achieveId;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AchievementGetReward;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0);
            // The ID goes out through WriteInt, the plain integer writer, not WritePackInt32.
            writer.WriteInt(this.AchievementID);
        }
    }
}
