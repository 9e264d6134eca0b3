/*
 * Serializes a chat message request. Write emits the Chat request code and a count of three, then
 * the message, the chat type and the character id as code/value pairs.
 */
namespace Briletro
{
    public class ChatReq : RequestPacketBase
    {
        public string message;
        public ChatType chatType;
        public int characterId;
        public ChatReq(string message, ChatType chatType, int characterId)
        {
            this.message = message;
            this.chatType = chatType;
            this.characterId = characterId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.Chat;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            // These codes (11, 12, 30) differ from the 0–2 used by ChatAddPartyReq, because each
            // request numbers its own parameters.
            writer.WriteParameterCode(11);
            writer.WriteString(message);
            writer.WriteParameterCode(12);
            writer.WriteByte((byte)chatType);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
        }
    }
}
