/*
 * Decodes a chat message from the server: the sender's character ID, name, message text, chat type
 * and a GM flag, keyed by codes 30, 91, 11, 12 and 0.
 */
namespace Briletro
{
    public class ChatEvent : EventPacketBase
    {
        public ChatEvent()        {
        }

        public override EventCode GetEventCode()
        {
            return EventCode.Chat;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    // The codes are sparse, so a new case must use the exact number the sender
                    // writes, not the next unused one.
                    case 30:
                        this.characterId = reader.ReadPackInt32();
                        break;
                    case 91:
                        this.name = reader.ReadString();
                        break;
                    case 11:
                        this.message = reader.ReadString();
                        break;
                        case 12:
                        // chatType is cast from a single byte, so only values 0 to 255 can arrive,
                        // unchecked against the enum.
                        this.chatType = (ChatType)reader.ReadByte();
                        break;
                    case 0:
                        this.GmFlg = reader.ReadBool();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

		public int characterId;
		public string name;
		public string message;
		public ChatType chatType;
        public bool GmFlg;
    }
}
