/*
 * Resource kinds take 0–14 in declaration order; Max, 15, equals their count and can size a
 * per-kind array.
 */
namespace Briletro
{
  public enum CharacterCreateResourceType
  {
    PrefabSlider,
    PrefabSquareSlider,
    PrefabButton,
    PrefabButtonScroll,
    PrefabLabelButton,
    PrefabRawImageScroll,
    PrefabNamePlate,
    PrefabPageDot,
    TexCreate,
    TexLocalize,
    PrefabKeyboard,
    PrefabAlert,
    PrefabTextField,
    BinMessage,
    BinPreset,
    Max,
  }
}
