/*
 * None is −1, so a default field reads Quest (0); Max is 11.
 */
namespace Briletro
{
  public enum ChatCategory
  {
    None = -1,
    Quest = 0,
    Mission,
    Achieve,
    Battle,
    Like,
    JobChange,
    JobLevelUp,
    Item,
    Money,
    FieldBuff,
    ScreenShot,
    Max,
  }
}
