/*
 * Size 0, Position 1; Max 2 is the count, usable as a length.
 */
namespace Briletro
{
  public enum CharacterCreateNoseAdjust
  {
    Size = 0,
    Position = 1,
    Max = 2,
  }
}
