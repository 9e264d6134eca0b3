/*
 * None is −1, so the steps run from Gender 0 to FinalConfirm 12, and Max is 13.
 */
namespace Briletro
{
  public enum CharacterCreateMode
  {
    None = -1,
    Gender,
    Preset,
    ModeSelect,
    Age,
    Shape,
    Face,
    Hair,
    Voice,
    Detail,
    Detail1,
    Detail2,
    NameInput,
    FinalConfirm,
    Max,
  }
}
