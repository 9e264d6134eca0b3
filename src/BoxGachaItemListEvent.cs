/*
 * Decodes the state of a box gacha: an item list under code 0, the IsGetComp flag under 1, and
 * ResetCount under 2.
 */
namespace Briletro
{
    public class BoxGachaItemListEvent : EventPacketBase
    {
        public BoxGachaItemMstIdWithStackParameter[] ItemStateList;
        public bool IsGetComp;
		public int ResetCount;

        public override EventCode GetEventCode()
        {
            return EventCode.BoxGachaItemList;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case 0:
                    {
                        // This list has the same element type as the bag and storage arrays in
                        // BoxGachaItemGetEvent, and it stays null without code 0.
                        this.ItemStateList = reader.ReadParameterPacketArray<BoxGachaItemMstIdWithStackParameter>();
                        break;
                    }
                    
                    case 1:
                    {
                        this.IsGetComp = reader.ReadBool();
                        break;
                    }
                    case 2:
                    {
                        // ResetCount stays 0 and IsGetComp stays false when their codes are
                        // missing, which looks the same as a zero or false that was sent.
                        this.ResetCount = reader.ReadPackInt32();
                        break;
                    }

                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
