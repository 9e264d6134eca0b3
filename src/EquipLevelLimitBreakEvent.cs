/*
 * Decodes the result of a limit-break request: a result byte at code 0 and, at code 1, a single
 * inventory-diff packet for the changed items.
 */
namespace Briletro
{
    // 武器限界突破リザルト
    public class EquipLevelLimitBreakEvent : EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.EquipLevelLimitBreak;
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
                        Result = (EquipLevelLimitBreakResult)reader.ReadByte();
                        break;
                    case 1:
                        // ChangeItems is one nested packet, not an array. It stays null if code 1
                        // is absent, for example when only a result is sent.
                        ChangeItems = reader.ReadParameterPacket<InventoryDiffPacketParameter>();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public EquipLevelLimitBreakResult Result;
        public InventoryDiffPacketParameter ChangeItems;
    }
}
