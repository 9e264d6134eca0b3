/*
 * Decodes the result of creating a bond from parameter code 1, a packed integer cast to the nested
 * enum; any other code is skipped.
 */
namespace Briletro
{
    public class BondCreateEvent : EventPacketBase
    {
        public BondCreateResult Result;

        /// <summary>
        /// SUCCESS is zero, so Result reads as success when no code 1 parameter is sent. Values
        /// above 5 are kept by the cast.
        /// </summary>
        public enum BondCreateResult
        {
            SUCCESS = 0,
            ERROR_EXISTS = 1,
            ERROR_LIMIT = 2,
            ERROR_NOT_AVAILABLE = 3,
            ERROR_UNKNOWN = 4,
			ERROR_OVER_LENGTH = 5,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondCreate;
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
                        this.Result = (BondCreateResult)reader.ReadPackInt32 ();
                    }
                    break;
                    default:
                    {
                        // Here the break sits inside the block, which C# allows. It ends the
                        // switch just as in the other branches.
                        reader.SkipParameter();
                        break;
                    }
                }
            }
        }
    }
}
