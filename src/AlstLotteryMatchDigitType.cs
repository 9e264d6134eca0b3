/*
 * Byte-sized digit-match counts 1 to 8, with NotMatch set apart at 101.
 */
namespace Briletro
{
	public enum AlstLotteryMatchDigitType : byte
	{
		One = 1,
		Two,
		Three,
		Four,
		Five,
		Six,
		Seven,
		Eight,
		NotMatch = 101
	}
}
