/*
 * Max is 4, the count of slider kinds before it, usable as a length.
 */
namespace Briletro
{
  public enum CharacterCreateColorSliderType
  {
    Hue,
    Saturation,
    Value,
    Gloss,
    Max,
  }
}
