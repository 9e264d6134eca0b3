/*
 * Decodes a bond invitation that carries the bond's ID under code 1 and its name under code 2;
 * other parameters are skipped.
 */
namespace Briletro
{
    public class BondInviteEvent : EventPacketBase
    {
        public int BondID;
        public string BondName;

        public override EventCode GetEventCode()
        {
            return EventCode.BondInvite;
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
                        this.BondID = reader.ReadPackInt32();
                    }
                    break;
                    case 2:
                    {
                        // BondName stays null, not empty, when code 2 is missing, and BondID stays
                        // 0 without code 1.
                        this.BondName = reader.ReadString();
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
