/*
 * Links a ridden object to a look ID. Read and Write both use parameter codes 0 and 1, which the
 * nested ParameterCode enum names ObjectId and LookId.
 */
namespace Briletro {
    public class RideCharacterAvatarLookParameter : ParameterPacketBase {
        public int ObjectId;

        public int LookId;

        public RideCharacterAvatarLookParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                // The raw code is cast to the enum before the switch. Any number other than 0 or 1
                // falls to default and is skipped.
                switch ((RideCharacterAvatarLookParameter.ParameterCode)reader.ReadParameterCode()) {
                case RideCharacterAvatarLookParameter.ParameterCode.ObjectId:
                    this.ObjectId = reader.ReadPackInt32();
                    break;
                case RideCharacterAvatarLookParameter.ParameterCode.LookId:
                    this.LookId = reader.ReadPackInt32();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            writer.WriteInt(this.ObjectId);
            writer.WriteParameterCode(1);
            writer.WriteInt(this.LookId);
        }

        /// <summary>
        /// This enum names the codes for Read only. Write uses the literal numbers 0 and 1, so
        /// changing a value here would not change what Write sends.
        /// </summary>
        public enum ParameterCode : int {
            ObjectId = 0,

            LookId = 1,
        }
    }
}
