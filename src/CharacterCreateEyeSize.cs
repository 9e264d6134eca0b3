/*
 * Height 0 and Width 1; Max is 2, the number of axes.
 */
namespace Briletro
{
  public enum CharacterCreateEyeSize
  {
    Height,
    Width,
    Max,
  }
}
