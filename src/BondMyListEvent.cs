/*
 * Decodes a bond list reply: a result, MaxBondAffiliation and an array of BondParameter, under
 * parameter codes 0, 1 and 2.
 */
namespace Briletro
{
    public class BondMyListEvent : EventPacketBase
    {
        public BondMyListResult result;
        public int MaxBondAffiliation;
        public BondParameter[] BondList;

        public override EventCode GetEventCode()
        {
            return EventCode.BondMyList;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 0:
                    {
                        // BondMyListResult is not nested in this class, unlike most result enums
                        // here. It is cast from a packed integer without a range check.
                        this.result = (BondMyListResult)reader.ReadPackInt32();
                    }
                    break;
                    
                    case 1:
                    {
                        this.MaxBondAffiliation = reader.ReadPackInt32();
                    }
                    break;
                    
                    case 2:
                    {
                        // BondList stays null when code 2 is missing, and MaxBondAffiliation stays
                        // 0. The two arrive separately, and nothing here checks one against the
                        // other.
                        this.BondList = reader.ReadParameterPacketArray<BondParameter> ();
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
