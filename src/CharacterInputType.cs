/*
 * Implicit values 0–5; the default zero is None, and Field is 1.
 */
namespace Briletro
{
  public enum CharacterInputType
  {
    None,
    Field,
    Battle,
    Action,
    Snap,
    Mining,
  }
}
