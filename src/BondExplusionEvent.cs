/*
 * Decodes the result of a bond expulsion: a packed integer under parameter code 0, cast to the
 * nested enum. All other parameters are skipped.
 */
namespace Briletro
{
    public class BondExplusionEvent : EventPacketBase
    {
        public BondExpulsionResult result;

        /// <summary>
        /// SUCCESS is zero and ERROR_UNKNOWN is the highest listed value, 7. Larger numbers still
        /// cast without error and match no member.
        /// </summary>
        public enum BondExpulsionResult
        {
            SUCCESS = 0,
            ERROR_NOT_AVARIABLE = 1,
            ERROR_NOT_FOUND = 2,
            ERROR_NOT_AFFILIATION = 3,
            ERROR_NOT_TARGET_AFFILIATION = 4,
            ERROR_NOT_LEADER = 5,
			SERVER_BUSY = 6,
			ERROR_UNKNOWN = 7,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondExpulsion;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++) 
            {
                // The code is held in a local only to switch on it. Reading it moves the reader on
                // to the parameter's value.
                int code = reader.ReadParameterCode ();
                switch (code) 
                {
                    case 0:
                    {
                        this.result = (BondExpulsionResult)reader.ReadPackInt32();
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
