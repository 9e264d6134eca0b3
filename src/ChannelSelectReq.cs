/*
 * Joins a channel by ID: the constructor takes the channel ID and numeric password, and Write
 * sends them as ints under codes 0 and 1 in that order.
 */
namespace Briletro
{
    public class ChannelSelectReq : RequestPacketBase
    {
        public int channelId;
        //パスワード文字列無しなら０
        public int password;

        public ChannelSelectReq(int _channelId, int _pass)
        {
            channelId = _channelId;
            password = _pass;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.ChannelSelect;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0); writer.WriteInt(channelId);
            writer.WriteParameterCode(1); writer.WriteInt(password);
        }
    }
}
