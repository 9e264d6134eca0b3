/*
 * Bit values 2, 4 and 8 combine by OR; Always, ~0, sets every bit.
 */
namespace Briletro
{
  public enum CharacterLayerMask
  {
    None = 0x00000000,
    NonPlayer = 0x00000002,
    Enemy = 0x00000004,
    Player = 0x00000008,
    Always = ~0,
  }
}
