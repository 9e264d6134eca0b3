/*
 * Decodes a gacha purchase reply: a WebApiResponse byte, GachaId, a Revolving byte, three item
 * arrays, AfterGem and AfterGold, and an array of rewards. Parameter codes are sparse and out of
 * order in the switch. Only the code decides which field is filled, so the order in the stream
 * does not matter.
 */
namespace Briletro
{
    public class BuyGachaEvent : EventPacketBase
    {
        public WebApiResponse Result;
        public int GachaId;
        public byte Revolving;
        public ItemDataPacketParameter[] GetItems;
        public ItemDataPacketParameter[] ChangeItems;
        public ItemDataPacketParameter[] LoseItems;
        public int AfterGem;
        public int AfterGold;
        public GachaRewardParam[] Rewards;


        public override EventCode GetEventCode()
        {
            return EventCode.BuyGacha;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameter_count = reader.ReadParameterCount();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Result and Revolving are single bytes, while every other scalar is a packed
                    // integer, so each must be read with the width the sender wrote.
                    case 1:
                        Result = (WebApiResponse)reader.ReadByte();
                        break;
                    case 7:
                        GachaId = reader.ReadPackInt32();
                        break;
                    case 8:
                        Revolving = reader.ReadByte();
                        break;
                    // Codes 43 to 46 fill the same fields as in BuyStoreEvent. The three arrays
                    // each stay null, not empty, when their code is absent.
                    case 43:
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
                    case 41:
                        AfterGold = reader.ReadPackInt32();
                        break;
                    case 19:
                        Rewards = reader.ReadParameterPacketArray<GachaRewardParam>();
                        break;
                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
