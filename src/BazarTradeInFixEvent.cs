/*
 * Decodes the reply that settles a trade-in: a result code plus an inventory difference packet,
 * read from the tagged parameters after the event code.
 */
namespace Briletro
{
    public class BazarTradeInFixEvent : EventPacketBase
    {
        public BazarResultCode result;
        public InventoryDiffPacketParameter DiffPacket;

        public override EventCode GetEventCode()
        {
            return EventCode.BazarTradeInFix;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case 0: result = (BazarResultCode)reader.ReadPackInt32(); break;
                    case 1: DiffPacket = reader.ReadParameterPacket<InventoryDiffPacketParameter>(); break;
                    default: reader.SkipParameter(); break;
                }
            }
        }

        /// <summary>
        /// This enum is nested, so it is a separate type from BazarTradeInEvent.BazarResultCode.
        /// Value 1 means Failure here but EquipNow there.
        /// </summary>
        public enum BazarResultCode
        { 
            Success = 0,
            Failure = 1
        }
    }
}
