/*
 * Opens the bazaar for an NPC. The NPC ID is the only parameter, sent as an int under code 1.
 */
namespace Briletro {
    public class BazarAccessReq : RequestPacketBase {
        public int NpcId;

        public BazarAccessReq(int npcId) {
            this.NpcId = npcId;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.BazarAccess;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(1);
            writer.WriteInt(this.NpcId);
        }
    }
}
