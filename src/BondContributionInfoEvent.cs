/*
 * Decodes a bond contribution info reply: a success flag under code 0, the bond's BondParameter
 * under 1, and the packed integers needNextZell and needNextPoint under 2 and 3.
 */
namespace Briletro
{
    public class BondContributionInfoEvent : EventPacketBase
    {
        public bool Result;
		public BondParameter bond;
        public int needNextZell;
        public int needNextPoint;

        public override EventCode GetEventCode()
        {
            return EventCode.BondContributionInfo;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++) 
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 0:
                    {
                        // Result is a bool here rather than an enum, so it stays false when
                        // parameter 0 is missing.
                        this.Result = reader.ReadBool ();
                    }
                    break;

                    case 1:
                    {
                        this.bond = reader.ReadParameterPacket<BondParameter> ();
                    }
                    break;

                    case 2:
                    {
                        // needNextZell and needNextPoint default to 0 when absent, which looks the
                        // same as a zero that was sent.
                        this.needNextZell = reader.ReadPackInt32 ();
                    }
                    break;

                    case 3:
                    {
                        this.needNextPoint = reader.ReadPackInt32 ();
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
