/*
 * Decodes bond talk messages: the bond ID under code 0 and an array of BondTalkParam under code
 * 12.
 */
namespace Briletro
{
    public class BondTalkEvent : EventPacketBase
    {
        public int BondId;
        public BondTalkParam[] Talks;

        public override EventCode GetEventCode()
        {
            return EventCode.BondTalk;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++) 
            {
                switch(reader.ReadParameterCode())
                {
                    case 0:
                    {
                        // The bond ID uses code 0 here but code 1 in the note message events, so
                        // keys belong to each event and are not shared.
                        this.BondId = reader.ReadPackInt32();
                    }
                    break;
                    case 12:
                    {
                        // Talks stays null if code 12 is missing.
                        this.Talks = reader.ReadParameterPacketArray<BondTalkParam> ();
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
