/*
 * Decodes a list of bond applications from parameter code 1 after the event code. Any other
 * parameter code is skipped, so extra data does not stop the parse.
 */
namespace Briletro
{
    public class BondApplicationReferenceEvent : EventPacketBase
    {
        public BondApplicationParameter[] Params;

        public override EventCode GetEventCode()
        {
            return EventCode.BondApplicationReference;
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
                            // The reader's packet-array helper builds each element. Params stays
                            // null if the list parameter is missing.
                            this.Params = reader.ReadParameterPacketArray<BondApplicationParameter>();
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
