/*
 * Two digit patterns numbered from 1, so the default value 0 matches neither member.
 */
namespace Briletro
{
	public enum LotteryShopDigitPattern
	{
		TwoGroupAndThreeSetsOfTwoSets = 1,
		TwoGroupAndTwoSetsOfTwoSets
	}
}
