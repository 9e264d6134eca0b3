/*
 * Sends a PartnerPresent request whose single parameter, under code 0, is the whole array of item
 * id-and-stack packets passed to the constructor.
 */
namespace Briletro
{
	public class PartnerPresentReq : RequestPacketBase
	{
		public PartnerPresentReq(ItemUniqueIdWithStackParameter[] items)
		{
			this.PresentItems = items;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerPresent;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			// PresentItems must not be null, because its Length is read here.
			writer.WriteParameterPacketArray<ItemUniqueIdWithStackParameter>(this.PresentItems, 0, this.PresentItems.Length);
		}
		public ItemUniqueIdWithStackParameter[] PresentItems;
	}
}
