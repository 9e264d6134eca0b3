/*
 * Creates a channel, sending the numeric password as an int under parameter code 0 after the
 * ChannelCreate request code and a parameter count of one.
 */
namespace Briletro
{
    public class ChannelCreateReq : RequestPacketBase
    {
        //パスワード文字列無しなら０
        public int password;

        public ChannelCreateReq(int _pass)
        {
            password = _pass;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.ChannelCreate;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0); writer.WriteInt(password);
        }
    }
}
