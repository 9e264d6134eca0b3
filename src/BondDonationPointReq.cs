/*
 * Donates items to the bond: the array of item-ID-with-stack parameter packets is written whole
 * under code 0 as a single array parameter.
 */
namespace Briletro
{
    public class BondDonationPointReq : RequestPacketBase
    {
        public ItemUniqueIdWithStackParameter[] targetItem;

        public BondDonationPointReq(ItemUniqueIdWithStackParameter[] targetItem)
        {
            this.targetItem = targetItem;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondDonationPoint;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			// targetItem.Length is read before the call, so the array must not be null; an empty
			// array is passed with length 0.
			writer.WriteParameterCode(0);         writer.WriteParameterPacketArray(targetItem, 0, targetItem.Length);
        }
    }
}
