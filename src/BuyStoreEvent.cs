/*
 * Decodes a store purchase reply: a WebApiResponse byte, ProductId, three item arrays, AfterGem
 * and two dummy item state integers. It shares codes 1 and 43 to 46 with BuyGachaEvent, but here
 * code 6 holds ProductId and codes 47 and 48 hold the dummy item states.
 */
namespace Briletro
{
    public class BuyStoreEvent : EventPacketBase
    {
        public WebApiResponse Result;
        public int ProductId;
        public ItemDataPacketParameter[] GetItems;
        public ItemDataPacketParameter[] ChangeItems;
        public ItemDataPacketParameter[] LoseItems;
        public int AfterGem;
        public int AddDummyItemState;
        public int AfterDummyItemState;


        public override EventCode GetEventCode()
        {
            return EventCode.BuyStore;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameter_count = reader.ReadParameterCount();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Only Result is read as a byte; all other scalars are packed integers.
                    case 1:
                        Result = (WebApiResponse)reader.ReadByte();
                        break;
                    case 6:
                        ProductId = reader.ReadPackInt32();
                        break;
                    case 43:
                        // GetItems, ChangeItems and LoseItems each stay null, rather than becoming
                        // empty arrays, when their code is missing.
                        GetItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case 44:
                        ChangeItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case 45:
                        LoseItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case 46:
                        AfterGem = reader.ReadPackInt32();
                        break;
                    case 47:
                        AddDummyItemState = reader.ReadPackInt32();
                        break;
                    // Any code not listed is skipped here, including 41, which BuyGachaEvent reads
                    // as AfterGold.
                    case 48:
                        AfterDummyItemState = reader.ReadPackInt32();
                        break;
                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
