/*
 * Sets the contract for nested packets: each subclass reads itself from a NetworkReader and writes
 * itself to a NetworkWriter.
 */
namespace Briletro {
    public abstract class ParameterPacketBase {
        public abstract void Read(NetworkReader reader);

        public abstract void Write(NetworkWriter writer);
    }
}
