/*
 * Decodes a bond extend reply: a WebApiResponse byte under code 0, prevBondMax and BondMax as
 * packed integers under 1 and 2, and AnotherGem under 46.
 */
namespace Briletro
{
    public class BondExtendEvent : EventPacketBase
    {
        public WebApiResponse Result;
        public int prevBondMax;
        public int BondMax;
        public int AnotherGem;

        public override EventCode GetEventCode()
        {
            return EventCode.BondExtend;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 0:
                    {
                        // The response is one byte cast to WebApiResponse, while the other fields
                        // are packed integers, so each parameter is read with its own width.
                        this.Result = (WebApiResponse)reader.ReadByte();
                    }
                    break;
                    case 1:
                    {
                        this.prevBondMax = reader.ReadPackInt32();
                    }
                    break;
                    case 2:
                    {
                        this.BondMax = reader.ReadPackInt32();
                    }
                    break;
                    
                    // Key 46 also carries AfterGem in the gacha and store purchase events, so that
                    // key is shared across these packets.
                    case 46:
                    {
                        this.AnotherGem = reader.ReadPackInt32();
                    }
                    break;

                    default:
                    {
                        reader.SkipParameter();
                    }
                    break;
                }
            }
        }
    }
}
