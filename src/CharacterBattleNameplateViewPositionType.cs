/*
 * Implicit values: Head 0 (default), Hips 1, Fixed 2.
 */
namespace Briletro
{
  public enum CharacterBattleNameplateViewPositionType
  {
    Head,
    Hips,
    Fixed,
  }
}
