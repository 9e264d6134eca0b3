/*
 * Sends an ItemProperty request with one parameter: the array of item id-with-property packets,
 * written whole under code 1, the same value as the private ParameterCode.Items.
 */
namespace Briletro
{
	public class ItemPropertyReq : RequestPacketBase
	{
		public ItemPropertyReq(ItemUniqueIdWithPropertyParameter[] items)
		{
			this.Items = items;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ItemProperty;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);
			// Items must be non-null because its Length is read here; an empty array is passed
			// with a count of zero.
			writer.WriteParameterPacketArray<ItemUniqueIdWithPropertyParameter>(this.Items, 0, this.Items.Length);
		}
		public ItemUniqueIdWithPropertyParameter[] Items;
		private enum ParameterCode : byte
		{

			Items = 1
		}
	}
}
