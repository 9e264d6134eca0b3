/*
 * Decodes the result of a bond role change: one packed integer under parameter code 0, cast to the
 * nested enum. Other codes are skipped.
 */
namespace Briletro
{
    public class BondModifyRoleEvent : EventPacketBase
    {
        public BondModifyRoleResult result;

        /// <summary>
        /// Unlike the other bond results here, zero is LEADER_APPOINTED and there is no SUCCESS
        /// member. A missing parameter therefore leaves result as LEADER_APPOINTED.
        /// </summary>
        public enum BondModifyRoleResult
        {
            LEADER_APPOINTED = 0,
            LEADER_DISMISSED = 1,
            ERROR_NOT_AVARIABLE = 2,
            ERROR_ROLE = 3,
            ERROR_NOT_AFFILIATION = 4,
            ERROR_TARGET_NOT_AFFILIATE = 5,
            ERROR_NOT_LEADER = 6,
            ERROE_LEADER_OVER = 7,
			SERVER_BUSY = 8,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondModifyRole;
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
                        // Values above 8 are kept by the cast without error and match no member.
                        this.result = (BondModifyRoleResult)reader.ReadPackInt32();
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
