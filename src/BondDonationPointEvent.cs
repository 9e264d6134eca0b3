/*
 * Decodes the outcome of a bond point donation: a result code, the bond state before and after,
 * one inventory difference, and an array of buffs started. Each arrives as a tagged parameter
 * after the event code, so any subset may be present and the rest stay null or zero.
 */
namespace Briletro
{
    public class BondDonationPointEvent : EventPacketBase
    {
        public BondDonationPointResult Result;
        public BondParameter prevBondState;
        public BondParameter newBondState;
        public InventoryDiffItemParameter InventoryChanged;
        public ActiveBondBuffParameter[] BuffStarted;


        /// <summary>
        /// SUCCESS is zero, so a reply with no code 0 parameter reads as success even if every
        /// other field is null.
        /// </summary>
        public enum BondDonationPointResult
        {
            SUCCESS = 0,
            ERROR_MAX_BOND_POINT = 1,
            ERROR_NOT_FOUND = 2,
			SERVER_BUSY = 3,
        }


        public override EventCode GetEventCode()
        {
            return EventCode.BondDonationPoint;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 0:
                    {
                        this.Result = (BondDonationPointResult)reader.ReadPackInt32 ();
                    }
                    break;

					case 1:
					{
						this.prevBondState = reader.ReadParameterPacket<BondParameter> ();
					}
					break;

					case 2:
					{
						this.newBondState = reader.ReadParameterPacket<BondParameter> ();
					}
					break;

                    case 3:
                    {
                        // This is a single InventoryDiffItemParameter, not an array, unlike
                        // BuffStarted below.
                        this.InventoryChanged = reader.ReadParameterPacket<InventoryDiffItemParameter> ();
                    }
                    break;

                    case 4:
                    {
                        // BuffStarted stays null, not empty, when code 4 is missing.
                        this.BuffStarted = reader.ReadParameterPacketArray<ActiveBondBuffParameter> ();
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
