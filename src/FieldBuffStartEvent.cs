/*
 * Decodes the reply to a request to start a field buff, keyed by codes 1 to 4. It holds the unique
 * ID of the requested item, a success byte, an inventory-diff packet and an array of newly started
 * buffs.
 */
namespace Briletro
{
    public class FieldBuffStartEvent : EventPacketBase
    {
        public FieldBuffStartEvent()
        {
        }

        public override EventCode GetEventCode()
        {
            return EventCode.FieldBuffStart;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 1:
                        this.TargetItemUniqueId = reader.ReadLong();
                        break;
                    case 2:
                        // RequestSuccess is kept as a raw byte, not a bool or enum, so the code
                        // that reads it decides which values mean success.
                        this.RequestSuccess = reader.ReadByte();
                        break;
                    case 3:
                        // If code 3 is absent, InventoryChanged stays null, which fits a reply
                        // where no item may have changed.
                        this.InventoryChanged = reader.ReadParameterPacket<InventoryDiffItemParameter>();
                        break;
                    case 4:
                        this.BuffStarted = reader.ReadParameterPacketArray<ActiveFieldBuffParameter>();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        /// <summary>
        /// クライアント側で発動要求したアイテムのユニークID
        /// </summary>
        public long TargetItemUniqueId;
        /// <summary>
        /// 要求成否
        /// </summary>
        public byte RequestSuccess;
        /// <summary>
        /// インベントリ更新情報
        /// アイテムが変更されている可能性がある場合のみ
        /// </summary>
        public InventoryDiffItemParameter InventoryChanged;

        /// <summary>
        /// 新規に発動したフィールドバフ情報
        /// 発動していなければ空
        /// </summary>
        public ActiveFieldBuffParameter[] BuffStarted;
    }
}
