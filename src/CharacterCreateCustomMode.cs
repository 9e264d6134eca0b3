/*
 * None is −1, so a default-initialised field reads Normal (0), not None.
 */
namespace Briletro
{
  public enum CharacterCreateCustomMode
  {
    None = -1,
    Normal = 0,
    Extension = 1,
  }
}
