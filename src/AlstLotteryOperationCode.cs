/*
 * Byte-sized lottery operation codes: list numbers (1) and play (2).
 */
namespace Briletro
{
	public enum AlstLotteryOperationCode : byte
	{
		GetLotteryNumberList = 1,
		PlayLottery
	}
}
