/*
 * None −1 and Max 5 bracket modes 0–4; the default zero is HairSubColor.
 */
namespace Briletro
{
  public enum CharacterCreateDetail1Mode
  {
    None = -1,
    HairSubColor = 0,
    HairShadeAddColor = 1,
    HairAdjust = 2,
    NoseAdjust = 3,
    NoseShape = 4,
    Max = 5,
  }
}
