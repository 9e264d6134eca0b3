/*
 * Byte-backed results where Success is 0x01, not zero, so a default-initialised value is no
 * member; values run 1–11.
 */
namespace Briletro
{
  public enum CharacterRideOperationResult : byte
  {
    Success = 0x01,
    Failure = 0x02,
    NotFoundItem = 0x03,
    LimitBreakCountOver = 0x04,
    AlreadyOpenCharacter = 0x05,
    NotFoundCharacter = 0x06,
    NotFoundLookCharacter = 0x07,
    MountHarvestInfo = 0x08,
    HarvestTimeLimit = 0x09,
    NotFoundRideHarvestCostItem = 0x0A,
    BagIsFulll = 0x0B
  }
}
