/*
 * Decodes the outcome of a bond contribution: a result code under parameter 0, and the bond's
 * state before and after under 1 and 2, each read as a BondParameter packet.
 */
namespace Briletro
{
    public class BondContributionEvent : EventPacketBase
    {
        public BondLevelUpResult Result;
		public BondParameter prevBond;
		public BondParameter nextBond;

        /// <summary>
        /// SUCCESS is zero, so a reply missing parameter 0 reads as success. SERVER_BUSY is 3 here
        /// but 5 and 6 in the confirm and expulsion enums, so numbers cannot be swapped between
        /// these enums.
        /// </summary>
        public enum BondLevelUpResult
        {
            SUCCESS = 0,
            ERROR_MAX_BOND_LEVEL = 1,
            ERROR_NOT_FOUND = 2,
			SERVER_BUSY = 3,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondContribution;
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
                        this.Result = (BondLevelUpResult)reader.ReadPackInt32();
                    }
                    break;

                    case 1:
                    {
                        // prevBond and nextBond are read separately, so either one is null if its
                        // parameter is absent.
                        this.prevBond = reader.ReadParameterPacket<BondParameter> ();
                    }
                    break;

                    case 2:
                    {
                        this.nextBond = reader.ReadParameterPacket<BondParameter> ();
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
