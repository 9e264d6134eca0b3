/*
 * Requests the caller's bond list with the BondMyList request code and a parameter count of zero.
 */
namespace Briletro
{
    public class BondMyListReq : RequestPacketBase
    {
        public BondMyListReq()
        {
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondMyList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
