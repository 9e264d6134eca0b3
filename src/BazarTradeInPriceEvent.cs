/*
 * Decodes a list of trade-in prices from a single tagged parameter, code 1, after the event code;
 * every other parameter is skipped.
 */
namespace Briletro
{
    public class BazarTradeInPriceEvent : EventPacketBase
    {
        public BazarTradeInPriceParameter[] TradeInPrices;

        public override EventCode GetEventCode()
        {
            return EventCode.BazarTradeInPrice;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 1:
                        {
                            // TradeInPrices stays null if code 1 never arrives, because nothing
                            // else assigns it.
                            this.TradeInPrices = reader.ReadParameterPacketArray<BazarTradeInPriceParameter>();
                        }
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }
    }
}
