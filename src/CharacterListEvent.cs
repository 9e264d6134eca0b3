/*
 * Decodes the character-list reply: a success flag at code 201, a map ID at 17, a string ID at 1
 * and a minimum network version at 2.
 */
namespace Briletro
{
    public class CharacterListEvent : EventPacketBase
    {
        public CharacterListEvent()        {
        }

        public override EventCode GetEventCode()
        {
            return EventCode.CharacterList;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 201:
                        // Code 201 is read as a bool. Every other parameter here is a packed
                        // integer or a string.
                        this.result = reader.ReadBool();
                        break;
                    case 17:
                        this.mapId = reader.ReadPackInt32();
                        break;
                    case 1:
                        this.originalId = reader.ReadString();
                        break;
                    case 2:
                        // The version is only stored here; Read does no comparison with it.
                        this.minimumNetworkVersion = reader.ReadPackInt32();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

		public bool result;
		public int mapId;
		public string originalId;
        public int minimumNetworkVersion;
	}
}
