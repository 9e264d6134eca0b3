/*
 * Seven bet sizes numbered 0–6; Num follows Bet_5000 (6), so it equals 7.
 */
namespace Briletro {
	/// <summary>
	/// ベット額種別
	/// </summary>
	public enum CasinoChipBetType
	{
		Bet_1 = 0,
		Bet_5,
		Bet_25,
		Bet_100,
		Bet_500,
		Bet_1000,
		Bet_5000,

		Num,
	}
}
