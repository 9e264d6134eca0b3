/*
 * Decodes the result of an awaken request: a result byte at code 0 and, at code 1, the 64-bit
 * unique ID of the awakened item.
 */
namespace Briletro
{
    // 武器覚醒イベント
    public class EquipAwakenEvent: EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.EquipAwaken;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 0:
                        Result = (EquipAwakenResult)reader.ReadByte();
                        break;
                    case 1:
                        // The unique ID is read with ReadLong instead of a packed 32-bit integer,
                        // matching the long field that stores it.
                        AwakenItemUniqueId = reader.ReadLong();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public EquipAwakenResult Result;
        public long AwakenItemUniqueId;
    }
}
