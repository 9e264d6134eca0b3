/*
 * Decodes the result of changing the active bond. After the event code, parameter code 0 carries a
 * packed integer that is cast to the nested result enum; all other codes are skipped.
 */
namespace Briletro
{
    public class BondChangeActiveEvent : EventPacketBase
    {
        public BondChangeActiveResult result;

        /// <summary>
        /// Only SUCCESS is zero, so an event with no result parameter reads as success, because the
        /// field default is zero.
        /// </summary>
        public enum BondChangeActiveResult
        {
            SUCCESS = 0,
            ERROR_NOT_AVARIABLE = 1,
            ERROR_NOT_FOUND = 2,
            ERROR_NOT_AFFILIATION = 3,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondChangeActive;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++) 
            {
                int code = reader.ReadParameterCode ();
                switch (code) 
                {
                    case 0:
                    {
                        // The cast accepts any number, so values above 3 are kept as unnamed enum
                        // values.
                        this.result = (BondChangeActiveResult)reader.ReadPackInt32();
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
