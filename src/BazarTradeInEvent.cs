/*
 * Decodes a trade-in reply into a result code and a trade display packet, read from the tagged
 * parameters that follow the event code.
 */
namespace Briletro
{
    public class BazarTradeInEvent : EventPacketBase
    {
        public BazarResultCode result;
        public TradeDisplayPacketParameter TradeDisplay;

        public override EventCode GetEventCode()
        {
            return EventCode.BazarTradeIn;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Result is keyed by 0 and TradeDisplay by 1. Casting to the nested enum keeps
                    // any out-of-range number unchanged.
                    case 0: result = (BazarResultCode)reader.ReadPackInt32(); break;
                    case 1: TradeDisplay = reader.ReadParameterPacket<TradeDisplayPacketParameter>(); break;
                    default: reader.SkipParameter(); break;
                }
            }
        }

        public enum BazarResultCode
        { 
            Success = 0,
            EquipNow = 1,
            NotFoundItem = 2
        }
    }
}
