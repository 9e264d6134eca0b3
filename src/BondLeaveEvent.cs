/*
 * Decodes the result of leaving a bond from a packed integer under parameter code 0; every other
 * parameter code is skipped.
 */
namespace Briletro
{
    public class BondLeaveEvent : EventPacketBase
    {
        public BondLeaveResult result;

        /// <summary>
        /// The first four values match BondChangeActiveResult and BondDetailResult, and SERVER_BUSY
        /// is 4 here. SUCCESS is zero, so a missing parameter reads as success.
        /// </summary>
        public enum BondLeaveResult
        {
            SUCCESS = 0,
            ERROR_NOT_AVARIABLE = 1,
            ERROR_NOT_FOUND = 2,
            ERROR_NOT_AFFILIATION = 3,
			SERVER_BUSY = 4,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondLeave;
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
                        // An unlisted number is stored as an unnamed enum value rather than
                        // rejected.
                        this.result = (BondLeaveResult)reader.ReadPackInt32();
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
