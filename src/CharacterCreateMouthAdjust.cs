/*
 * Width 0, Position 1; Max 2 is the count, usable as a length.
 */
namespace Briletro
{
  public enum CharacterCreateMouthAdjust
  {
    Width = 0,
    Position = 1,
    Max = 2,
  }
}
