/*
 * Buys from the third-currency shop by sending ProductId, assigned after construction, as an int
 * under parameter code 6 with a count of one.
 */
namespace Briletro
{
	public class BuyThirdCurrencyShopReq : RequestPacketBase
	{
        public int ProductId;

        public BuyThirdCurrencyShopReq()
        {

        }


        public override RequestCode GetRequestCode()
        {
            return RequestCode.BuyThirdCurrencyShop;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(6);      writer.WriteInt(ProductId);
        }
    }
}
