/*
 * Reports a completed quest with two parameters: the quest ID as an int under code 0 and the quest
 * category as one byte under code 1.
 */
namespace Briletro {
    public class AchievementQuestCompletedReq : RequestPacketBase {
        public int QuestId;

        public QuestCategory Category;

        public AchievementQuestCompletedReq(int questId, QuestCategory category) {
            this.QuestId = questId;
            this.Category = category;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AchievementQuestCompleted;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            writer.WriteInt(this.QuestId);
            writer.WriteParameterCode(1);
            // The cast to byte keeps only the low 8 bits of the category value. For the category
            // to arrive intact, its value must lie in 0–255.
            writer.WriteByte((byte)this.Category);
        }
    }
}
