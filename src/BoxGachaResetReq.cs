/*
 * Resets one box gacha, sending its ID as an int under parameter code 0 behind the BoxGachaReset
 * request code and a count of one.
 */
namespace Briletro
{
    public class BoxGachaResetReq : RequestPacketBase
    {
        public int BoxGachaId;
        public BoxGachaResetReq(int boxGachaId)
        {
            BoxGachaId = boxGachaId;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BoxGachaReset;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0); writer.WriteInt(BoxGachaId);
        }

    }
}
