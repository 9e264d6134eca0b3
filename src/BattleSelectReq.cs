/*
 * Sends one battle action choice. The parameter count depends on IsNetworkVersionLater(6): when it
 * is true, comboSkip is added as a seventh parameter. The declared count and the conditional write
 * must therefore agree.
 */
namespace Briletro {
    public class BattleSelectReq : RequestPacketBase {
        public int characterId;

        public int actionId;

        public int comboId;

        public bool critical;

        public int targetId;

        public long itemUniqueId;

        public bool comboSkip;

        /// <summary>
        /// The constructor's argument order differs from the field and wire order: targetId and
        /// itemUniqueId come before comboId and critical.
        /// </summary>
        public BattleSelectReq(int characterId, int actionId, int targetId, long itemUniqueId, int comboId, bool critical, bool comboSkip) {
            this.characterId = characterId;
            this.actionId = actionId;
            this.targetId = targetId;
            this.itemUniqueId = itemUniqueId;
            this.comboId = comboId;
            this.critical = critical;
            this.comboSkip = comboSkip;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.BattleSelect;
        }
        public override void Write(NetworkWriter writer) {
            int pLength;
            // The count has to be decided before anything is written, because it precedes the
            // parameters. It is 7 when the version check passes and 6 otherwise.
            if (GlobalData.gameConfigData.IsNetworkVersionLater(6)) {
                pLength = 7;
            }
            else {
                pLength = 6;
            }
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(pLength);
            writer.WriteParameterCode(30);
            writer.WriteInt(this.characterId);
            writer.WriteParameterCode(84);
            writer.WriteInt(this.actionId);
            writer.WriteParameterCode(89);
            writer.WriteInt(this.comboId);
            writer.WriteParameterCode(82);
            writer.WriteBool(this.critical);
            writer.WriteParameterCode(32);
            writer.WriteInt(this.targetId);
            writer.WriteParameterCode(44);
            // itemUniqueId is the only 64-bit value in this request.
            writer.WriteLong(this.itemUniqueId);
            // This repeats the earlier version check. If the two checks disagreed, the declared
            // count would not match the parameters that follow. comboSkip is tagged with code 0.
            if (GlobalData.gameConfigData.IsNetworkVersionLater(6)) {
                writer.WriteParameterCode(0);
                writer.WriteBool(this.comboSkip);
            }
        }
    }
}
