/*
 * Builds a CheckUserCource request with no payload: Write emits only the request code followed by
 * a parameter count of zero.
 */
namespace Briletro
{
    public class CheckUserCourceReq : RequestPacketBase
    {
        public CheckUserCourceReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.CheckUserCource;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
