/*
 * Sends an ItemDresserMove request whose single parameter, under code 0, is the whole array of
 * item unique ids given to the constructor.
 */
namespace Briletro
{
	public class ItemDresserMoveReq : RequestPacketBase
	{
		public ItemDresserMoveReq(long[] itemUniqueIds)
		{
			this.itemUniqueIds = itemUniqueIds;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ItemDresserMove;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			// Reading Length on a null array throws; an empty array is passed with a count of
			// zero.
			writer.WriteLongArray(this.itemUniqueIds, 0, this.itemUniqueIds.Length);
		}
		public long[] itemUniqueIds;
	}
}
