/*
 * Decodes the active bond state after the event code: BondID, Role and unrenadNum, from parameter
 * codes 1, 2 and 3.
 */
namespace Briletro
{
    public class BondGetActiveEvent : EventPacketBase
    {
        public int BondID;
        public BondRoleCategory Role;
        public int unrenadNum;

        public override EventCode GetEventCode()
        {
            return EventCode.BondGetActive;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    // There is no case for code 0, so a parameter sent under 0 is skipped.
                    case 1:
                    {
                            this.BondID = reader.ReadPackInt32();
                    }
                    break;
                    
                    case 2:
                    {
                            // Role is cast from a packed integer without a range check. When
                            // absent it keeps the enum's zero value, and BondID stays 0.
                            this.Role = (BondRoleCategory)reader.ReadPackInt32 ();
                    }
                    break;

					case 3:
                    {
                            this.unrenadNum = reader.ReadPackInt32 ();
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
