/*
 * Represents a 3D vector of three floats. Read takes the components under codes 158, 159 and 160
 * in any order, and Write sends them back under those codes as x, y and z.
 */
namespace Briletro {
    public class Vector3Parameter : ParameterPacketBase {
        public float x;

        public float y;

        public float z;

        public Vector3Parameter() {
        }

        public Vector3Parameter(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            // A component missing from the stream keeps its prior value, which is 0 for a newly
            // constructed vector.
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 158:
                    this.x = reader.ReadFloat();
                    break;
                case 159:
                    this.y = reader.ReadFloat();
                    break;
                case 160:
                    this.z = reader.ReadFloat();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(RequestCode.Parameter);
            // Write always sends all three components, so the count is fixed at 3.
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(158);
            writer.WriteFloat(this.x);
            writer.WriteParameterCode(159);
            writer.WriteFloat(this.y);
            writer.WriteParameterCode(160);
            writer.WriteFloat(this.z);
        }
    }
}
