/*
 * Requests one page of the present box list. Write sends seven constructor values under codes 0
 * through 6 in order: the start and end indexes as ints, the sort category as one byte and four
 * filters as unsigned shorts.
 */
namespace Briletro
{
	public class ItemPresentBoxPageReq : RequestPacketBase
	{
		public ItemPresentBoxPageReq(int startIndex, int endIndex, SortItemPresentBoxParameter sortCategory, int filterAlchemyMaterial, int filterWeapon, int filterProtectors, int filterOthers)
		{
			this.startIndex = startIndex;
			this.endIndex = endIndex;
			this.sortCategory = sortCategory;
			this.filterAlchemyMaterial = filterAlchemyMaterial;
			this.filterWeapon = filterWeapon;
			this.filterProtectors = filterProtectors;
			this.filterOthers = filterOthers;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ItemPresentBoxListPage;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(7);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.startIndex);
			writer.WriteParameterCode(1);
			writer.WriteInt(this.endIndex);
			writer.WriteParameterCode(2);
			// The sort enum is cast to a byte, so only values 0 to 255 arrive intact.
			writer.WriteByte((byte)this.sortCategory);
			writer.WriteParameterCode(3);
			// Each filter is held as an int but sent as a ushort, which keeps only the low 16
			// bits. For example, 65537 goes out as 1 and -1 goes out as 65535.
			writer.WriteUShort((ushort)this.filterAlchemyMaterial);
			writer.WriteParameterCode(4);
			writer.WriteUShort((ushort)this.filterWeapon);
			writer.WriteParameterCode(5);
			writer.WriteUShort((ushort)this.filterProtectors);
			writer.WriteParameterCode(6);
			writer.WriteUShort((ushort)this.filterOthers);
		}
		public const int MaxCount = 110;
		public int startIndex;
		public int endIndex;
		public SortItemPresentBoxParameter sortCategory;
		public int filterAlchemyMaterial;
		public int filterWeapon;
		public int filterProtectors;
		public int filterOthers;
	}
}
