/*
 * Implicit values: None 0 (default), Active 1, Riding 2.
 */
namespace Briletro
{
  public enum CharacterRidingState
  {
    None,
    Active,
    Riding
  }
}
