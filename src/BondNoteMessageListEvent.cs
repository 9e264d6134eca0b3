/*
 * Decodes a list of bond note messages: the bond ID under code 1 and an array of BondTalkParam
 * under code 13, with other codes skipped.
 */
namespace Briletro
{
    public class BondNoteMessageListEvent : EventPacketBase
    {
        public int bondId;
        public BondTalkParam[] MessageList;

        public override EventCode GetEventCode()
        {
            return EventCode.BondNoteMessageList;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (var i = 0; i < parameter_count; i++) 
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 1:
                    {
                        bondId = reader.ReadPackInt32 ();
                    }
                    break;

                    // The list uses key 13 while the single-message event uses 12, and each reader
                    // expects its own shape. MessageList stays null if code 13 is absent.
                    case 13:
                    {
                        MessageList = reader.ReadParameterPacketArray<BondTalkParam>();
                    }
                    break;

                    default:
                    {
                        reader.SkipParameter ();
                    }
                    break;
                }
            }
        }
    }
}
