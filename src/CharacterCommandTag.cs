/*
 * Implicit values: None 0 (default), Blink 1, ClockHand 2.
 */
namespace Briletro
{
  public enum CharacterCommandTag
  {
    None,
    Blink,
    ClockHand,
  }
}
