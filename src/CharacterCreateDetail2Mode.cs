/*
 * None −1 and Max 5 bracket modes 0–4; the default zero is EyeSize.
 */
namespace Briletro
{
  public enum CharacterCreateDetail2Mode
  {
    None = -1,
    EyeSize = 0,
    EyePosition = 1,
    EyebrowColor = 2,
    EyebrowPosition = 3,
    MouthAdjust = 4,
    Max = 5,
  }
}
