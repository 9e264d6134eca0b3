/*
 * Byte-sized prize ranks 1 to 8, with ParticipationAward set apart at 101.
 */
namespace Briletro
{
	public enum AlstLotteryRankType : byte
	{
		First = 1,
		Second,
		Third,
		Fourth,
		Fifth,
		Sixth,
		Seventh,
		Eighth,
		ParticipationAward = 101
	}
}
