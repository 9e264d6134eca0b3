/*
 * Builds a paged bazaar search: the constructor copies item master ID, sort order, start index and
 * maximum count, and Write sends all four as ints under codes 1 to 4.
 */
namespace Briletro
{
	public class BazarSearchItemReq : RequestPacketBase
	{
		public int ItemMasterID;
		public SortCategoryParameter Sort;
		public int StartNum;
		public int MaxNum;

		public BazarSearchItemReq(int itemMaster, SortCategoryParameter sort, int startNum, int maxNum)
		{
			ItemMasterID = itemMaster;
			Sort = sort;
			StartNum = startNum;
			MaxNum = maxNum;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarSearchItem;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(1);	writer.WriteInt(ItemMasterID);
			// The sort enum is cast to int, so the wire carries the enum's numeric value, not its
			// name.
			writer.WriteParameterCode(2);	writer.WriteInt((int)Sort);
			writer.WriteParameterCode(3);	writer.WriteInt(StartNum);
			writer.WriteParameterCode(4);	writer.WriteInt(MaxNum);
		}
	}
}
