/*
 * Decodes a box gacha item-get reply: a result code, two item arrays and two trade packets, split
 * between bag and storage. Each field has its own parameter code from 0 to 4, read after the event
 * code. Fields whose code never arrives stay null or zero.
 */
namespace Briletro
{
    public class BoxGachaItemGetEvent : EventPacketBase
    {
        public BoxGachaItemGetResult Result;
        /// <summary>
        /// The bag and storage arrays share an element type and differ only by parameter code: 1
        /// for bag, 2 for storage.
        /// </summary>
        public BoxGachaItemMstIdWithStackParameter[] GetBagItem; 
        public BoxGachaItemMstIdWithStackParameter[] GetStorageItem;
        public TradePacketParameter GetBagCompleteItem;
        public TradePacketParameter GetStorageCompleteItem;

        public override EventCode GetEventCode()
        {
            return EventCode.BoxGachaItemGet;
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
                        Result = (BoxGachaItemGetResult)reader.ReadPackInt32(); 
                        // The break inside the braces ends the switch, as C# requires each case to
                        // end with a jump.
                        break;
                    }

                    case 1:
                    {
                        this.GetBagItem = reader.ReadParameterPacketArray<BoxGachaItemMstIdWithStackParameter>();
                        break;
                    }
                    
                    case 2:
                    {
                        this.GetStorageItem = reader.ReadParameterPacketArray<BoxGachaItemMstIdWithStackParameter>();
                        break;
                    }

                    case 3:
                    {
                        // Codes 3 and 4 each read one TradePacketParameter, not an array, so each
                        // holds a single packet or null.
                        this.GetBagCompleteItem = reader.ReadParameterPacket<TradePacketParameter>();
                        break;
                    }
                    
                    case 4:
                    {
                        this.GetStorageCompleteItem = reader.ReadParameterPacket<TradePacketParameter>();
                        break;
                    }

                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
