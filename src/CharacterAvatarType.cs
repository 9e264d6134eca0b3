/*
 * Implicit values 0–5; a default-initialised field reads as None.
 */
namespace Briletro
{
  public enum CharacterAvatarType
  {
    None,
    Human,
    Coordinate,
    Npc,
    Enemy,
    Gimmick,
  }
}
