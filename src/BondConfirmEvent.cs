/*
 * Decodes the answer to a bond confirmation: one packed integer under parameter code 0, cast to
 * the nested enum, with every other parameter skipped.
 */
namespace Briletro
{
    public class BondConfirmEvent : EventPacketBase
    {
        public BondConfirmResult result;

        /// <summary>
        /// SUCCESS is the zero value, so a missing parameter leaves result reporting success. The
        /// cast keeps unlisted numbers from the sender without error.
        /// </summary>
        public enum BondConfirmResult
        {
            SUCCESS = 0,
            ERROR_MY_LIMIT = 1,
            CANCEL = 2,
            ERROR_TARGET_AFFILIATE = 3,
            ERROR_BOND_LIMIT = 4,
			SERVER_BUSY = 5,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondConfirm;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++) 
            {
                // The code is held in a local only to pick the branch; the value that follows is
                // read inside that branch.
                int code = reader.ReadParameterCode ();
                switch (code) 
                {
                    case 0:
                    {
                        this.result = (BondConfirmResult)reader.ReadPackInt32();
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
