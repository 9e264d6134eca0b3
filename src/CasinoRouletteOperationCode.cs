/*
 * Roulette request codes run 1–8, so a default zero matches no member.
 */
namespace Briletro
{
  public enum CasinoRouletteOperationCode
  {
    Enter = 1,
    OtherEnter = 2,
    Bet = 3,
    BetErasure = 4,
    RouletteStart = 5,
    Reward = 6,
    Retry = 7,
    Exit = 8,
  }

}
