/*
 * Implicit values 0–7, with Default at zero and DefaultPartner last at 7.
 */
namespace Briletro
{
  public enum CharacterCreateType
  {
    Default,
    PartnerCoordinate,
    PartnerName,
    BeautySalonForPlayer,
    BeautySalonForPartner,
    PlayerRename,
    PartnerRename,
    DefaultPartner

  }
}
