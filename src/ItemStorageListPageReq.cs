/*
 * Requests one page of the item storage list. Seven constructor values go out under codes 0
 * through 6 in order: the start and end indexes as ints, the sort category as a byte and four
 * filters as unsigned shorts. The layout matches ItemPresentBoxPageReq apart from the request code
 * and the sort enum type.
 */
namespace Briletro
{
	public class ItemStorageListPageReq : RequestPacketBase
	{
		public ItemStorageListPageReq(int startIndex, int endIndex, SortItemStorageParameter sortCategory, int filterAlchemyMaterial, int filterWeapon, int filterProtectors, int filterOthers)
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
			return RequestCode.ItemStorageListPage;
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
			// Only sort values 0 to 255 survive the byte cast.
			writer.WriteByte((byte)this.sortCategory);
			writer.WriteParameterCode(3);
			// Filters are held as ints but sent as ushorts that keep the low 16 bits, so 70000
			// goes out as 4464.
			writer.WriteUShort((ushort)this.filterAlchemyMaterial);
			writer.WriteParameterCode(4);
			writer.WriteUShort((ushort)this.filterWeapon);
			writer.WriteParameterCode(5);
			writer.WriteUShort((ushort)this.filterProtectors);
			writer.WriteParameterCode(6);
			writer.WriteUShort((ushort)this.filterOthers);
		}
		public int startIndex;
		public int endIndex;
		public SortItemStorageParameter sortCategory;
		public int filterAlchemyMaterial;
		public int filterWeapon;
		public int filterProtectors;
		public int filterOthers;
	}
}
