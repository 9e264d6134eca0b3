/*
 * None −1 and Max 5 bracket modes 0–4; the default zero is HairColor.
 */
namespace Briletro
{
  public enum CharacterCreateDetailMode
  {
    None = -1,
    HairColor = 0,
    EyeColor = 1,
    SkinColor = 2,
    BreastSize = 3,
    MuscleMass = 4,
    Max = 5,
  }
}
