/*
 * Buys a store product: fields are set after the empty constructor, then Write sends product ID,
 * quantity and discount ID as ints under codes 6, 5 and 10, and Identifier under 200.
 */
namespace Briletro
{
    public class BuyStoreReq : RequestPacketBase
    {
        public int ProductId;
        public int Quantity;
        public int DiscountId;   //割引したときにセットされる
        public string Identifier;

        public BuyStoreReq()
        {

        }


        public override RequestCode GetRequestCode()
        {
            return RequestCode.BuyStore;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(4);
            // ProductId uses code 6, the same code BuyThirdCurrencyShopReq uses for its product.
            writer.WriteParameterCode(6);      writer.WriteInt(ProductId);
            writer.WriteParameterCode(5);       writer.WriteInt(Quantity);
            writer.WriteParameterCode(10);       writer.WriteInt(DiscountId);

            writer.WriteParameterCode(200);     writer.WriteString(Identifier);
        }
    }
}
