/*
 * Decodes the result of a bond application from parameter code 1. It uses the same layout as the
 * approval event but a different event code.
 */
namespace Briletro
{
    public class BondApplicationEvent : EventPacketBase
    {
        public BondApplicationResult Result;

        public override EventCode GetEventCode()
        {
            return EventCode.BondApplication;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 1:
                        {
                            // One byte from the wire is cast to BondApplicationResult without a
                            // range check, so unlisted values pass through unchanged.
                            this.Result = (BondApplicationResult)reader.ReadByte ();
                        }
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }
    }
}
