/*
 * Byte-backed request codes 0x01–0x0B (1–11); no member sits at zero, so a default value matches
 * none.
 */
namespace Briletro
{
  public enum CharacterRideOperationCode : byte
  {
    StartRiding = 0x01,
    GetCharacterList = 0x02,
    OpenRideCharacter = 0x03,
    LimitBreak = 0x04,
    LevelUpInfo = 0x05,
    RidingInfo = 0x06,
    OpenLookRideCharacter = 0x07,
    SetLookRideCharacter = 0x08,
    RideCharacterHarvestInfo = 0x09,
    GetHarvestItem = 0x0A,
    SetActive = 0x0B,
  }
}
