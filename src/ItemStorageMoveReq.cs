/*
 * Sends an ItemStorageMove request with two arrays of item id-and-stack packets, both given at
 * construction: azuke under code 0 and ireru under code 1.
 */
namespace Briletro
{
	public class ItemStorageMoveReq : RequestPacketBase
	{
		public ItemStorageMoveReq(ItemUniqueIdWithStackParameter[] azuke, ItemUniqueIdWithStackParameter[] ireru)
		{
			this.azuke = azuke;
			this.ireru = ireru;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ItemStorageMove;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			// Each array is written whole from index 0, so neither may be null; an empty array is
			// passed with a count of zero.
			writer.WriteParameterPacketArray<ItemUniqueIdWithStackParameter>(this.azuke, 0, this.azuke.Length);
			writer.WriteParameterCode(1);
			writer.WriteParameterPacketArray<ItemUniqueIdWithStackParameter>(this.ireru, 0, this.ireru.Length);
		}
		public ItemUniqueIdWithStackParameter[] azuke;

		public ItemUniqueIdWithStackParameter[] ireru;
	}
}
