/*
 * Byte-backed roulette results; zero, the default, is Success, and the others run 1–5.
 */
namespace Briletro
{
  public enum CasinoRouletteResult : byte
  {
    Success = 0,
    Failure = 1,
    FailureEnter = 2,
    NotHaveBetAmount = 3,
    BetAmountOver = 4,
    WaitOtherPlayerReward = 5,
  }
}
