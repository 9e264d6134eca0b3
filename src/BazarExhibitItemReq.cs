/*
 * Serializes a new bazaar listing: the constructor fills four fields, and Write emits them in
 * order under parameter codes 1 to 4, the item ID as a long, stack and price as ints, and the flag
 * as a bool.
 */
namespace Briletro
{
	public class BazarExhibitItemReq : RequestPacketBase
	{
		// アイテムの一位を指定
		public long ItemUniqueID;
		// 出品する数量
		public int ItemStack;
		// 金額
		public int Price;
		// 支払いを仮金にした場合
		public bool ArrowPayInKariGold;

		public BazarExhibitItemReq(long itemUniqueID, int stack, int price, bool arrowKariGold)
		{
			ItemUniqueID = itemUniqueID;
			ItemStack = stack;
			Price = price;
			ArrowPayInKariGold = arrowKariGold;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarExhibitItem;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			// The count of four must match the four code-value pairs written below, so adding a
			// field means raising it too.
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(1);	writer.WriteLong(ItemUniqueID);
			writer.WriteParameterCode(2);	writer.WriteInt(ItemStack);
			writer.WriteParameterCode(3);	writer.WriteInt(Price);

			writer.WriteParameterCode(4);	writer.WriteBool(ArrowPayInKariGold);
		}
	}
}
