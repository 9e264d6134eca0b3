/*
 * Sends the avatar chosen for a scenario. It carries four values, each under its own fixed
 * parameter code: the scenario ID, the avatar type as a byte, a preset avatar ID and a nested
 * human avatar packet.
 */
namespace Briletro {
    public class AvatarReq : RequestPacketBase {
        public int scenarioId;

        public EntrantAvatarType avatarType;

        public int presetAvatarId;

        public HumanAvatarPacket humanAvatar;

        public AvatarReq(int scenarioId, EntrantAvatarType avatarType, int presetAvatarId, HumanAvatarPacket humanAvatar) {
            this.scenarioId = scenarioId;
            this.avatarType = avatarType;
            this.presetAvatarId = presetAvatarId;
            this.humanAvatar = humanAvatar;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.Avatar;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(4);
            // The codes 206, 92, 93 and 154 are fixed keys, not positions. Each must stay paired
            // with its value.
            writer.WriteParameterCode(206);
            writer.WriteInt(this.scenarioId);
            writer.WriteParameterCode(92);
            writer.WriteByte((byte)this.avatarType);
            writer.WriteParameterCode(93);
            writer.WriteInt(this.presetAvatarId);
            writer.WriteParameterCode(154);
            // humanAvatar is written no matter which avatarType is set. Nothing here chooses
            // between the preset ID and the human avatar.
            writer.WriteParameterPacket(this.humanAvatar);
        }
    }
}
