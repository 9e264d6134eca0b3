/*
 * Values are distinct bits 1, 2, 4, 8, so they combine, e.g. MoveDisabled | TouchDisabled = 5.
 */
namespace Briletro
{
  public enum CharacterInputFlag
  {
    None,
    MoveDisabled,
    CameraDisabled,
    TouchDisabled = 4,
    TouchCameraOnly = 8,
  }
}
