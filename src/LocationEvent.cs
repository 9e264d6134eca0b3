/*
 * Decodes a location event carrying a host string and a NetworkProtocol value. Read consumes the
 * event code, a parameter count and then code-value pairs, skipping any code other than 219 or
 * 220.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class LocationEvent : EventPacketBase
    {
        public string host;

        public NetworkProtocol protocol;

        public override EventCode GetEventCode ()
        {
            return EventCode.Location;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 219:
                    this.host = reader.ReadString ();
                    break;
                case 220:
                    // The integer is cast straight to NetworkProtocol with no check that it names
                    // a defined member.
                    this.protocol = (NetworkProtocol)reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
