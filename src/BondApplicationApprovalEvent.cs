/*
 * Decodes the result of a bond application approval from parameter code 1, read after the event
 * code; unknown parameters are skipped.
 */
namespace Briletro
{
    public class BondApplicationApprovalEvent : EventPacketBase
    {
        public BondApplicationResult Result;

        public override EventCode GetEventCode()
        {
            return EventCode.BondApplicationApproval;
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
                            // The result is read as a single byte, not a packed int. Without this
                            // parameter, Result keeps the enum's zero value.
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
