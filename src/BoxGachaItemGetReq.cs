/*
 * Draws from a box gacha: the constructor sets the box ID and the number of draws ordered, and
 * Write sends both as ints under codes 0 and 1.
 */
namespace Briletro
{
    public class BoxGachaItemGetReq : RequestPacketBase
    {
        public int BoxGachaId;
        public int OrderCount;
        public BoxGachaItemGetReq(int boxGachaId, int orderCount)
        {
            BoxGachaId = boxGachaId;
            OrderCount = orderCount;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BoxGachaItemGet;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
	        writer.WriteParameterCode(0); writer.WriteInt(BoxGachaId);
            writer.WriteParameterCode(1); writer.WriteInt(OrderCount);
        }

    }
}
