/*
 * Decodes the server's reply to a third-currency shop purchase into public fields. Read first
 * calls ReadEventCode, then reads a parameter count, and for each parameter reads a code that
 * picks which field the following value fills. Codes it does not know are handed to SkipParameter.
 */
namespace Briletro
{
    public class BuyThirdCurrencyShopEvent : EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.BuyThirdCurrencyShop;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            // Each pass handles one tagged parameter, so the order the fields arrive in does not
            // matter. A repeated code overwrites the earlier value. A field whose code never
            // arrives keeps what it held before Read, which on a fresh instance is zero, false or
            // null; for example codes 1, 6 and 99 set Result and ProductId, and 99 is skipped.
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 1:
                        Result = (InventoryUpdateResponseCode)reader.ReadByte();
                        break;
                    case 6:
                        ProductId = reader.ReadPackInt32();
                        break;
                    case 43:
                        GetItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case 44:
                        ChangeItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case 45:
                        LoseItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case 242:
                        AfterKariGold = reader.ReadPackInt32();
                        break;
                    case 2:
                        AfterLikePoint = reader.ReadPackInt32();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public InventoryUpdateResponseCode Result;
        public int ProductId;
        public ItemDataPacketParameter[] GetItems;
        public ItemDataPacketParameter[] ChangeItems;
        public ItemDataPacketParameter[] LoseItems;
        public int AfterKariGold;
        public int AfterLikePoint;
    }
}
