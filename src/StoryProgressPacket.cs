/*
 * Holds two byte arrays, story flags and offered quests. Read takes them under codes 203 and 204,
 * and Write sends them back under the same codes.
 */
namespace Briletro {
    public class StoryProgressPacket : ParameterPacketBase {
        public byte[] flags;

        public byte[] offerQuests;

        public StoryProgressPacket() {
        }

        /// <summary>
        /// Keeps the caller's array references rather than copying them.
        /// </summary>
        public StoryProgressPacket(byte[] flags, byte[] offerQuests) {
            this.flags = flags;
            this.offerQuests = offerQuests;
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 203:
                    // Each array is replaced wholesale by what ReadByteArray returns.
                    this.flags = reader.ReadByteArray();
                    break;
                case 204:
                    this.offerQuests = reader.ReadByteArray();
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
            writer.WriteParameterCode(203);
            // Both arrays must be non-null before Write, because their Length is read. A packet
            // made with the parameterless constructor and never read has both arrays null.
            writer.WriteByteArray(this.flags, 0, this.flags.Length);
            writer.WriteParameterCode(204);
            writer.WriteByteArray(this.offerQuests, 0, this.offerQuests.Length);
        }
    }
}
