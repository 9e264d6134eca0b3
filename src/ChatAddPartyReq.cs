/*
 * Serializes a chat request aimed at a target id. Write emits the ChatAddParty request code and a
 * count of three, then writes code/value pairs 0, 1 and 2 for the chat type, the target id and the
 * message.
 */
namespace Briletro
{
    public class ChatAddPartyReq : RequestPacketBase
    {
        public ChatType Type;
        public int TargetId;
        public string Message;
        public ChatAddPartyReq(ChatType type, int targetId, string message)
        {
            Type = type;
            TargetId = targetId;
            this.Message = message;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ChatAddParty;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(0);
            // The ChatType is sent as a single byte, so its underlying value must fit in 0–255.
            writer.WriteByte((byte)Type);
            writer.WriteParameterCode(1);
            writer.WriteInt(TargetId);
            writer.WriteParameterCode(2);
            writer.WriteString(Message);
        }
    }
}
