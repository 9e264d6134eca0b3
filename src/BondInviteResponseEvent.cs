/*
 * Decodes the reply to a bond invitation: a result under code 0, cast to the nested enum, and the
 * bond's ID under code 1.
 */
namespace Briletro
{
    public class BondInviteResponseEvent : EventPacketBase
    {
        public BondInviteResponseResult result;
        public int BondID;

        /// <summary>
        /// SUCCESS is zero, so an absent result reads as success. ERROR_NOT_FOUND is 1 here but 2
        /// in the change-active, detail, expulsion and leave enums, so raw numbers cannot be
        /// compared across them.
        /// </summary>
        public enum BondInviteResponseResult
        {
            SUCCESS = 0,
            ERROR_NOT_FOUND = 1,
            ERROR_NOT_AFFILIATION = 2,
            ERROR_TARGET_AFFILIATE = 3,
            ERROR_NOT_CONNECT = 4,
			ERROR_NOT_LEADER = 5,
			ERROR_BOND_LIMIT = 6,
            ERROE_TARGET_BOND_LIMIT = 7,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondInviteResponse;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++) 
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 0:
                    {
                        this.result = (BondInviteResponseResult)reader.ReadPackInt32();
                    }
                    break;
                    case 1:
                    {
                        // BondID is set independently of result, and it stays 0 if code 1 is not
                        // sent.
                        this.BondID = reader.ReadPackInt32 ();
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
