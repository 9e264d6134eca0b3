/*
 * Implicit values: Bet 0 is the default, then RouletteStart 1, Reward 2, BeforeStart 3.
 */
namespace Briletro
{
  public enum CasinoRouletteRoomState
  {
    Bet,
    RouletteStart,
    Reward,
    BeforeStart,
  }
}
