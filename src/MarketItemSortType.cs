/*
 * Market sort orders; None is -1, so the real orders run from 0 to 5 and Max is 6.
 */
namespace Briletro
{
	public enum MarketItemSortType
	{
		None = -1,
		ExhibitTimeAsc,
		ExhibitTimeDesc,
		PriceAsc,
		PriceDesc,
		StackAsc,
		StackDesc,
		Max
	}
}
