/*
 * Decodes a bond detail reply after the event code: the result under code 0, the member list under
 * code 1, and MyMemberID under code 2.
 */
namespace Briletro
{
    public class BondDetailEvent : EventPacketBase
    {
        public BondDetailResult Result;
        public BondMemberParameter[] MemberList;
		public int MyMemberID;

        /// <summary>
        /// The member values are the same as in BondChangeActiveResult, but this is a distinct
        /// nested type, so converting between the two needs an explicit cast.
        /// </summary>
        public enum BondDetailResult
        {
            SUCCESS = 0,
            ERROR_NOT_AVARIABLE = 1,
            ERROR_NOT_FOUND = 2,
            ERROR_NOT_AFFILIATION = 3,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondDetail;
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
                        this.Result = (BondDetailResult)reader.ReadPackInt32();
                    }
                    break;
                    
                    case 1:
                    {
                        // The three fields are set independently. MemberList stays null and
                        // MyMemberID stays 0 when their parameters are missing, whatever the
                        // result says.
                        this.MemberList = reader.ReadParameterPacketArray<BondMemberParameter> ();
                    }
                    break;

                    case 2:
                    {
                        this.MyMemberID = reader.ReadPackInt32();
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
