/*
 * Decodes the active bond buffs from parameter code 0 into BuffList, skipping any other parameter
 * after the event code.
 */
namespace Briletro
{
    public class BondBuffListEvent : EventPacketBase
    {
        public ActiveBondBuffParameter[] BuffList;

        public override EventCode GetEventCode()
        {
            return EventCode.BondBuffList;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    // This list is keyed by 0, while the other single-list events here use 1. The
                    // key must match the sender's code.
                    case 0:
                        {
                            this.BuffList = reader.ReadParameterPacketArray<ActiveBondBuffParameter>();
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
