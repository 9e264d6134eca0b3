/*
 * Requests the item list of one box gacha, writing BoxGachaId as an int under parameter code 0
 * after a count of one.
 */
namespace Briletro
{
    public class BoxGachaItemListReq : RequestPacketBase
    {
        public int BoxGachaId;
        public BoxGachaItemListReq(int boxGachaId)
        {
            BoxGachaId = boxGachaId;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BoxGachaItemList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
	        writer.WriteParameterCode(0); writer.WriteInt(BoxGachaId);
        }

    }
}
