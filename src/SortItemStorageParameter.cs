/*
 * Byte sort keys 0 to 19 that match SortItemPresentBoxParameter name for name, so a cast maps each
 * member to its same-named one.
 */
namespace Briletro
{
	public enum SortItemStorageParameter : byte
	{
		AscendCategory,
		DescendCategory,
		AscendObtained,
		DescendObtained,
		AscendRare,
		DescendRare,
		AscendPhyAtk,
		DescendPhyAtk,
		AscendMagAtk,
		DescendMagAtk,
		AscendPhyDef,
		DescendPhyDef,
		AscendMagDef,
		DescendMagDef,
		AscendLimitBreak,
		DescendLimitBreak,
		AscendBuildUp,
		DescendBuildUp,
		AscendTotalPower,
		DescendTotalPower,
	}
}
