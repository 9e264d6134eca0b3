/*
 * Byte enum of twenty sort keys, 0 to 19, where each Ascend member is even and its Descend partner
 * is the next odd value.
 */
namespace Briletro
{
	public enum SortItemPresentBoxParameter : byte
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
