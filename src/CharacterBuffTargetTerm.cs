/*
 * Explicit values 0–3, with None at zero as the default.
 */
namespace Briletro
{
  public enum CharacterBuffTargetTerm
  {
    None = 0,
    AddA = 1,
    MulA = 2,
    AddB = 3,
  }
}
