/*
 * Decodes a list of BondRecruitmentParameter entries from parameter code 1; BondRecruitmentEvent
 * reads the same element type under code 2.
 */
namespace Briletro
{
    public class BondRecruitmentReferenceEvent : EventPacketBase
    {
        public BondRecruitmentParameter[] Params;

        public override EventCode GetEventCode()
        {
            return EventCode.BondRecruitmentReference;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 1:
                    {
                            // Only code 1 is read, so any other parameter the sender adds is
                            // skipped. Params stays null when the list is absent.
                            this.Params = reader.ReadParameterPacketArray<BondRecruitmentParameter> ();
                    }
                    break;
                    default:
                    {
                        reader.SkipParameter();
                    }
                    break;
                }
            }
        }
    }
}
