/*
 * Decodes one bond note message: the bond ID under code 1 and a single BondTalkParam under code
 * 12. Unset fields keep 0 or null.
 */
namespace Briletro
{
    public class BondNoteMessageInfoEvent : EventPacketBase
    {
        public int bondId;
        public BondTalkParam Talk;

        public override EventCode GetEventCode()
        {
            return EventCode.BondNoteMessageInfo;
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

					// BondTalkEvent also uses key 12, but there it is read as an array rather than
					// a single packet.
					case 12:
					{
						Talk = reader.ReadParameterPacket<BondTalkParam> ();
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
