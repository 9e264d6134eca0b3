/*
 * Six sort keys from 0 to 5, where each Ascend is even and its Descend is the next value.
 */
namespace Briletro
{
	public enum SortCategoryParameter : int
	{
		AscendArrival,
		DescendArrival,
		AscendPrice,
		DescendPrice,
		AscendStack,
		DescendStack
	}
}
