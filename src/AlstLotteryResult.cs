/*
 * Byte-sized lottery result codes, from Success 0 through GetLotteryNumber 4.
 */
using Briletro;

namespace Briletro
{
	public enum AlstLotteryResult : byte
	{
		Success,
		Failure,
		NotFoundLotteryId,
		HaveNotCost,
		GetLotteryNumber
	}
}
